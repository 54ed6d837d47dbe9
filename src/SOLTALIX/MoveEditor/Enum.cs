namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Space definition for reference points
    /// </summary>
    public enum Space
    {
        Root,
        Local,
        World,
        Camera
    }

    /// <summary>
    /// Value constraint method
    /// </summary>
    public enum ConstraintMethod
    {
        Off,
        Set,
        Min,
        Max
    }

    /// <summary>
    /// Reference Type definition for movectrl reference points
    /// </summary>
    public enum ReferenceType
    {
        HumanBodyBones,
        Custom,
        Root,
        SpawnReference,
        HitPoint,
        SteadyHips
    }

    public enum PreAllocationOptions
    {
        Light,
        Normal,
    }

    public enum MoveEventConditionResult
    {
        Pass,
        Fail,
        Defer
    }

    public enum MoveEventTarget
    {
        /// <summary>
        /// None is -1 so it stays outside the 0 and 1 used by Self and Opponent.
        /// </summary>
        None = -1,
        Self = 0,
        Opponent = 1
    }

    public enum SequencerMode
    {
        Runtime,
        Editor
    }


    /// <summary>
    /// Serializable struct for custom reference type
    /// </summary>
    [System.Serializable]
    [MoveKit.Serializable]
    public struct ReferencePoint
    {
        /// <summary>
        /// The short Tag strings are the keys written to serialized move data; renaming one stops
        /// existing data from loading into that field.
        /// </summary>
        [MoveKit.Serializable(Tag = "t")]
        public ReferenceType Type;

        [MoveKit.Serializable(Tag = "r")]
        public string Reference;
    }

    /// <summary>
    /// Information about how to modify a bone's transform
    /// </summary>
    [System.Serializable]
    [MoveKit.Serializable]
    public struct TransformOffset
    {
        /// <summary>
        /// Same rule here: keep Tag values stable and unique within the struct.
        /// </summary>
        [MoveKit.Serializable(Tag = "s")]
        public Space Space;

        [MoveKit.Serializable(Tag = "o")]
        public UnityEngine.Vector3 Offset;
    }

    /// <summary>
    /// Defines Update priorities for the sequencer. Used to ensure some skills update before others.
    /// </summary>
    public enum UpdatePriority
    {
        Normal, //! Normal priority skills. Default
        High,   //! High priority skills. Evaluated after Normal skills.
        Urgent  //! Evaluated first, used mostly for counters
    }
}
