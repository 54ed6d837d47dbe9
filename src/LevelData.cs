using UnityEngine;

/// <summary>
/// A fight level's settings; the enabled level is the active one.
/// </summary>
public class LevelData : MonoBehaviour
{
    public static LevelData Active { get; private set; }

    /// <summary>
    /// Where the level plays cinematic specials.
    /// </summary>
    public TransformData SpecialTransform = new TransformData();

    void OnEnable()
    {
        Active = this;
    }

    void OnDisable()
    {
        if (Active == this)
        {
            Active = null;
        }
    }
}
