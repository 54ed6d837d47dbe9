/*
 * Constrains a vector one axis at a time. Each axis is set to, clamped from below by, or clamped
 * from above by the matching component of Value, or passed through when its method is Off.
 */
using System;
using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Per axis, a value the coordinate is set to, or kept at least (Min) or at most (Max).
    /// </summary>
    [Serializable]
    public class CoordinateConstraints
    {
        public ConstraintMethod MethodX;
        public ConstraintMethod MethodY;
        public ConstraintMethod MethodZ;

        public Vector3 Value;

        public bool HasConstraints()
        {
            return MethodX != ConstraintMethod.Off || MethodY != ConstraintMethod.Off || MethodZ != ConstraintMethod.Off;
        }

        public Vector3 Constrain(Vector3 coordinates)
        {
            return new Vector3(Constrain(coordinates.x, MethodX, Value.x), Constrain(coordinates.y, MethodY, Value.y), Constrain(coordinates.z, MethodZ, Value.z));
        }

        private static float Constrain(float coordinate, ConstraintMethod method, float value)
        {
            switch (method)
            {
                case ConstraintMethod.Set:
                    return value;

                case ConstraintMethod.Min:
                    // Min acts as a lower bound: with a value of 2, a coordinate of 1 becomes 2
                    // and a coordinate of 5 stays 5.
                    return coordinate < value ? value : coordinate;

                case ConstraintMethod.Max:
                    return coordinate > value ? value : coordinate;
            }
            // Off, like any method not listed above, returns the coordinate unchanged.
            return coordinate;
        }
    }
}
