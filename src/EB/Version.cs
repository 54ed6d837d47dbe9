namespace EB
{
    public static class Version
    {
        /// <summary>
        /// The game's version ("1.2.0"), with its build number when asked ("1.2.0.57").
        /// </summary>
        public static string GetVersion(bool withBuild)
        {
            System.Version version = typeof(Version).Assembly.GetName().Version;
            return version.ToString(withBuild ? 4 : 3);
        }
    }
}
