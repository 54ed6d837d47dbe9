/*
 * Exposes an audio listener's position and right direction vector.
 */
using UnityEngine;

public interface IAudioListener
{
    Vector3 ListenerPosition { get; }
    Vector3 ListenerRight { get; }
}
