/*
 * Marks a node class with editor metadata read by NodeTypeMetadata; a MaxChildren below zero means
 * no limit.
 */
using System;

namespace BT
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NodeAttribute : Attribute
    {
        public bool Hidden;

        public string FriendlyName = string.Empty;

        public string Path = string.Empty;

        public int MaxChildren = -1;
    }
}
