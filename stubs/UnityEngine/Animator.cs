// Stand-in for the Unity engine (UnityEngine.Animator): it keeps the bool parameters a script
// sets; there is no animation to drive. Not the engine's code.
using System.Collections.Generic;
using System.IO.Hashing;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();

        /// <summary>The id of a parameter name: its CRC-32, the same in every run.</summary>
        public static int StringToHash(string name)
        {
            return unchecked((int)Crc32.HashToUInt32(Encoding.UTF8.GetBytes(name ?? string.Empty)));
        }

        public void SetBool(int id, bool value) { _bools[id] = value; }

        public bool GetBool(int id)
        {
            bool value;
            return _bools.TryGetValue(id, out value) && value;
        }
    }
}
