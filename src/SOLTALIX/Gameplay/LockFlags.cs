/*
 * Bit flags for the X, Y and Z axes; e.g. X | Z is 5.
 */
using System;

namespace SOLTALIX.Gameplay
{
    [Flags]
    public enum LockFlags
    {
        X = 1 << 0,
        Y = 1 << 1,
        Z = 1 << 2
    }
}
