namespace SOLTALIX
{
    public static class Assets
    {
        /// <summary>
        /// The asset at the path under Resources, or null.
        /// </summary>
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            return UnityEngine.Resources.Load<T>(path);
        }
    }
}
