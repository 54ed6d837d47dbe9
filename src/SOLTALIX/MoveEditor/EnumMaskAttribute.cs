using System;
using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Shows a flags field in the inspector as a mask of the members of Type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMaskAttribute : PropertyAttribute
    {
        public Type Type { get; set; }
    }
}
