/*
 * Shuffles an array in place with a Fisher–Yates pass driven by Unity's Random and returns the
 * same array; a null or one-element array comes back untouched.
 */
using UnityEngine;

namespace BT
{
    public static class BehaviorTreeHelper
    {
        private const string HexDigits = "0123456789abcdef";

        public static T[] Shuffle<T>(T[] array)
        {
            if (array != null && array.Length > 1)
            {
                for (int index = 0; index < array.Length; index++)
                {
                    // Picks j in [index, Length-1]. Example: Length 5 at index 2 gives 2, 3 or 4.
                    int j = Random.Range(index, array.Length);
                    T t = array[j];
                    array[j] = array[index];
                    array[index] = t;
                }
            }

            return array;
        }
    }
}
