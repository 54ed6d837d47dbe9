/*
 * Something that deals hits: its position, its latest hit result, and register and resolve hooks.
 */
using UnityEngine;

public interface IDamageDealer
{
    HitResultData LastHitResult { get; }
    Vector3 Position { get; }
    void RegisterHitResult(HitResultData hitResultData);
    void ResolveHitResult(HitResultData hitResultData);
}
