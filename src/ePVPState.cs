/*
 * Flag set for PVP state; ACTIVE_STATES groups five flags so that a single mask test covers all of
 * them.
 */
using System;

/// <summary>
/// Used for grouping state data
/// </summary>
[Flags]
public enum ePVPState
{
    none            = 0,
    /// <summary>
    /// Bits start at 1 &lt;&lt; 1 (2), so bit value 1 is unused.
    /// </summary>
    active          = 1 << 1,
    rewarding       = 1 << 2,
    claimed         = 1 << 3,
    newOpponent     = 1 << 4,
    completed       = 1 << 5,
    quit            = 1 << 6,
    selecting       = 1 << 7,
    locking_in      = 1 << 8,

    ACTIVE_STATES = active | rewarding | claimed | selecting | locking_in,
}
