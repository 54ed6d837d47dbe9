/*
 * Defines two enums: five status values a node can report, and four sources a variable can take
 * its value from.
 */
using System;

namespace BT
{
    public enum NodeStatus
    {
        Success,
        Failure,
        Running,
        Reset,
        Error
    }

    public enum VariableType
    {
        Blackboard,
        Constant,
        Random,
        Timer
    }
}
