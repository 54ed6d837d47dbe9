/*
 * Makes an object follow a reference transform every late update as though parented to it. Attach
 * stores the object's offset in the reference's local space, places it once with no locks, then
 * records the locked world values and enables the component. Detach only disables it, so the
 * stored offsets remain.
 */
using EB.Animation.Matinee;
using SOLTALIX.MoveEditor;
using UnityEngine;

namespace SOLTALIX.Gameplay
{
    /// <summary>
    /// Keeps an object at the place and turn it had against a reference transform when it was
    /// attached, as a child would be, without being in that hierarchy. For a flipped target its
    /// rotation is mirrored across the target's YZ plane. Locked axes keep the world value they
    /// had when attached.
    /// </summary>
    public class AttachTransform : MonoBehaviour
    {
        private GameObject _target;
        private Transform _reference;
        private bool _flipped;
        private GameplayUtils.ReflectionPlane _plane;
        private Vector3 _localPosition;
        private Quaternion _localRotation;
        private LockFlags _lockPosition;
        private LockFlags _lockRotation;
        private Vector3 _lockedPosition;
        private Vector3 _lockedAngles;

        public static void Attach(GameObject obj, GameObject target, Transform reference, bool flipped, GameplayUtils.ReflectionPlane plane, LockFlags lockPosition, LockFlags lockRotation)
        {
            AttachTransform attach = MoveUtils.GetOrAddComponent<AttachTransform>(obj);
            attach._target = target;
            attach._reference = reference;
            attach._flipped = flipped;
            attach._plane = plane;
            // This is a reference-space offset, so TransformPoint in LateUpdate reapplies the
            // reference's scale as well as its position and rotation.
            attach._localPosition = reference.InverseTransformPoint(obj.transform.position);
            // Multiplying reference.rotation by this value gives back the world rotation the
            // object had at attach time.
            attach._localRotation = Quaternion.Inverse(reference.rotation) * obj.transform.rotation;
            // Locks are cleared for this first placement, so the locked values taken below come
            // from the fully placed pose.
            attach._lockPosition = 0;
            attach._lockRotation = 0;
            attach.LateUpdate();

            attach._lockPosition = lockPosition;
            attach._lockRotation = lockRotation;
            attach._lockedPosition = obj.transform.position;
            attach._lockedAngles = obj.transform.eulerAngles;
            attach.enabled = true;
        }

        public static void Detach(GameObject obj)
        {
            AttachTransform attach = obj.GetComponent<AttachTransform>();
            if (attach != null)
            {
                attach.enabled = false;
            }
        }

        private void LateUpdate()
        {
            // With no reference there is nothing to follow, and the object stays where it is.
            if (_reference == null)
            {
                return;
            }

            Quaternion rotation = _reference.rotation * _localRotation;
            if (_flipped)
            {
                // When flipped, _target must be set, because its right axis serves as the mirror's
                // normal.
                rotation = MatineeGampeplayUtils.ReflectRotation(rotation, _target.transform.right, (MatineeGampeplayUtils.ReflectionPlane)_plane);
            }

            this.transform.position = Lock(_reference.TransformPoint(_localPosition), _lockedPosition, _lockPosition);
            // With no rotation locks the quaternion is used as is. With Y locked at 90 and a
            // computed (10, 30, 0), the result is Euler(10, 90, 0).
            this.transform.rotation = (_lockRotation == 0) ? rotation : Quaternion.Euler(Lock(rotation.eulerAngles, _lockedAngles, _lockRotation));
        }

        private static Vector3 Lock(Vector3 value, Vector3 locked, LockFlags flags)
        {
            // Each flagged axis takes its locked value, and every other axis keeps the computed
            // one.
            return new Vector3(
                (flags & LockFlags.X) != 0 ? locked.x : value.x,
                (flags & LockFlags.Y) != 0 ? locked.y : value.y,
                (flags & LockFlags.Z) != 0 ? locked.z : value.z);
        }
    }
}
