using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Finds a fighter's reference points: the root is the fighter itself; a bone, a custom point
    /// or a named point (HitPoint, SteadyHips, SpawnReference) is the object of that name under it.
    /// </summary>
    public class AttachmentHelper : MonoBehaviour
    {
        /// <summary>
        /// Null when the fighter has no object of the point's name.
        /// </summary>
        public Transform GetTransformFromReference(ReferencePoint referencePoint)
        {
            if (referencePoint.Type == ReferenceType.Root)
            {
                return this.transform;
            }

            bool named = referencePoint.Type == ReferenceType.HumanBodyBones || referencePoint.Type == ReferenceType.Custom;
            GameObject point = EB.Util.GetObjectExactMatch(this.gameObject, named ? referencePoint.Reference : referencePoint.Type.ToString());
            return point != null ? point.transform : null;
        }
    }
}
