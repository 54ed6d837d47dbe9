using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// A player's public profile as the server sends it: their name, their alliance's tag and their
    /// level.
    /// </summary>
    public class UserProfile
    {
        public UserProfile(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Tag = Dot.String("tag", data, string.Empty);
            Level = Dot.Integer("level", data, 0);
        }

        public string Name { get; set; }

        public string Tag { get; set; }

        public int Level { get; private set; }

        /// <summary>
        /// The game's own copy of a profile the manager keeps, which it may change without
        /// changing the kept one.
        /// </summary>
        public static UserProfile CreateFromSparx(UserProfile profile)
        {
            return (UserProfile)profile.MemberwiseClone();
        }
    }
}
