using UnityEngine;

/// <summary>
/// A fighter on the stage. Only what the behaviour-tree nodes and the move events read so far.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool IsCollidingWithWall()
    {
        return this._isCollidingWithWall;
    }

    private bool _isCollidingWithWall;

    /// <summary>
    /// The push of the hit the fighter is reacting to, which the hit reaction sets.
    /// </summary>
    [System.NonSerialized]
    public Vector3 KnockbackVector;

    public Vector3 GetKnockbackVector()
    {
        return this.KnockbackVector;
    }
}
