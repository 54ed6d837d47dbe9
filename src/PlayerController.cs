using UnityEngine;

/// <summary>
/// A fighter on the stage. Only what the behaviour-tree nodes read so far.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool IsCollidingWithWall()
    {
        return this._isCollidingWithWall;
    }

    private bool _isCollidingWithWall;
}
