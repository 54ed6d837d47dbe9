namespace SOLTALIX.Gameplay
{
    public static class GameplayUtils
    {
        /// <summary>
        /// The plane of an attached object's own axes that stays as the mirror shows it, when it
        /// follows a flipped fighter.
        /// </summary>
        public enum ReflectionPlane
        {
            YZ
        }
    }
}
