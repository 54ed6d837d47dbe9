namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Sets up EB.Serialization for move data, which behaviour-tree nodes may carry. What the
    /// nodes hold so far (tagged fields, enums, strings, numbers and nested serializable classes)
    /// EB.Serialization packs by itself, so there is nothing to register yet; it may be called
    /// any number of times.
    /// </summary>
    public static class MoveSerialization
    {
        public static void RegisterSerializationCallbacks()
        {
        }
    }
}
