/*
 * Shared small types: context flags for prop setup, a per-frame simulation contract, state-machine
 * event names, swipe directions, faction bit values, player status and prop kinds.
 */
using System;

/// <summary>
/// Bit flags, so a prop can be set up for several contexts at once, e.g. Editor | Gameplay is 3.
/// </summary>
[Flags]
public enum PropInitFlags
{
    Editor = 1 << 0,
    Gameplay = 1 << 1,
    Frontend = 1 << 2,
    FrontendTransformed = 1 << 3,
    MatineeReactor = 1 << 4
}

public interface ISimulated
{
    void Simulate(float deltaTime);
}

public static class StateMachineEvents
{
    public const string ExitState = "ExitState";
    public const string EnterState = "EnterState";
}

public enum SwipeDirection
{
    None,
    Up,
    Left,
    Down,
    Right
}

/// <summary>
/// Values are powers of two, but without [Flags] a combination such as Autobot | Decepticon (6) has
/// no named member and prints as a number.
/// </summary>
public enum TransformersFaction
{
    Neutral     = 1 << 0,                       //! 1
    Autobot     = 1 << 1,                       //! 2
    Decepticon  = 1 << 2,                       //! 4
    Maximal     = 1 << 3,                       //! 8
    Predacon    = 1 << 4,                       //! 16
}

public enum PlayerStatus
{
    Inactive,
    Active,
    Disabled
}

public enum PropType
{
    Prefab,
    Reference
}
