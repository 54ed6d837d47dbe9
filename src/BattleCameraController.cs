using UnityEngine;

/// <summary>
/// The fight's camera: it frames the two fighters from Offset beside the point between them.
/// </summary>
public class BattleCameraController : MonoBehaviour
{
    public BattleArbiter Arbiter;

    public Vector3 Offset = new Vector3(0f, 6f, -40f);

    /// <summary>
    /// The share of the way to its place that the camera goes in a second when it does not snap.
    /// </summary>
    public float Speed = 4f;

    public void UpdateCamera(bool snap)
    {
        Vector3 middle = (Arbiter.GetFighter(0).transform.position + Arbiter.GetFighter(1).transform.position) / 2f;
        Vector3 place = middle + Offset;
        transform.position = snap ? place : Vector3.Lerp(transform.position, place, Speed * Time.deltaTime);
    }
}
