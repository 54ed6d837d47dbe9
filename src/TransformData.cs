using UnityEngine;

/// <summary>
/// A place and turn to put an object at, such as where a level plays its cinematic specials.
/// </summary>
[System.Serializable]
public class TransformData
{
    /// <summary>
    /// The origin, unturned.
    /// </summary>
    public static readonly TransformData Default = new TransformData();

    public Vector3 Position = Vector3.zero;

    public Quaternion Rotation = Quaternion.identity;

    /// <summary>
    /// Puts the transform at this place and turn, or at their mirror image across the plane x = 0.
    /// </summary>
    public void Set(Transform transform, bool isMirrored)
    {
        if (isMirrored)
        {
            transform.position = new Vector3(-Position.x, Position.y, Position.z);
            transform.rotation = new Quaternion(Rotation.x, -Rotation.y, -Rotation.z, Rotation.w);
        }
        else
        {
            transform.position = Position;
            transform.rotation = Rotation;
        }
    }
}
