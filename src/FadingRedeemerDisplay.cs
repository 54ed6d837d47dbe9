/*
 * Declares a display that can be faded in and faded out.
 */
using UnityEngine;

public interface FadingRedeemerDisplay
{
    void FadeIn();
    void FadeOut();
}
