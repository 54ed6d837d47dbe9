/*
 * Dialogue view: Init with the overlay and a callback, then intro and outro with completion
 * actions, per-entry display, taps, skipping, bot presets and hiding, and a text formatter.
 */
using System;
using EB.Missions;
using UnityEngine;

public interface IDialoguePresentation 
{
	void Init( DialogueOverlay controller, EB.Action callBack );
	void PlayIntro( EB.Action onIntroCompleteCallBack );
	void DisplayDialogEntry( DialogueEntry entry, EB.Action onEntryComplete, bool delayAnim = false );
	void UserTap();
	void PlayOutro( EB.Action onOutroCompleteCallBack );
	void Skip();
    void PresetBotDisplay(DialogueEntry entry);
    void HideBot(string side);
    void SetTextFormatter(EB.Function<string, string> formatter);
}
