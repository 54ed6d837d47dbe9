using UnityEngine;

namespace EB.Animation.Matinee
{
    public static class MatineeGampeplayUtils
    {
        /// <summary>
        /// The plane of the object's own axes that stays as the mirror shows it.
        /// </summary>
        public enum ReflectionPlane
        {
            YZ,
            XY
        }

        /// <summary>
        /// The rotation seen in a mirror whose normal is mirrorNormal. A mirror image turns the
        /// handedness of the axes, so one axis is turned back: with YZ, the mirrored up and forward
        /// are kept and right is reversed; with XY, the mirrored right and up are kept and forward
        /// is reversed.
        /// </summary>
        public static Quaternion ReflectRotation(Quaternion rotation, Vector3 mirrorNormal, ReflectionPlane plane)
        {
            Vector3 normal = mirrorNormal.normalized;
            Vector3 forward = rotation * Vector3.forward;
            Vector3 up = rotation * Vector3.up;
            if (plane == ReflectionPlane.XY)
            {
                forward = -forward;
            }
            return Quaternion.LookRotation(Mirror(forward, normal), Mirror(up, normal));
        }

        private static Vector3 Mirror(Vector3 v, Vector3 normal)
        {
            return v - normal * (2.0f * (v.x * normal.x + v.y * normal.y + v.z * normal.z));
        }
    }
}
