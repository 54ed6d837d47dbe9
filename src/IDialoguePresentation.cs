using System;
using SOLTALIX.Missions;
using SOLTALIX.Localization;
using UnityEngine;

public interface IDialoguePresentation 
{
	void Init( DialogueOverlay controller, SOLTALIX.Action callBack );
	void PlayIntro( SOLTALIX.Action onIntroCompleteCallBack );
	/// <summary>
	/// onEntryComplete fires when the entry has finished. delayAnim defaults to false.
	/// </summary>
	void DisplayDialogEntry( DialogueEntry entry, SOLTALIX.Action onEntryComplete, bool delayAnim = false );
	void UserTap();
	void PlayOutro( SOLTALIX.Action onOutroCompleteCallBack );
	void Skip();
    void PresetBotDisplay(DialogueEntry entry);
    void HideBot(string side);
    /// <summary>
    /// formatter maps dialogue text to the string that is displayed.
    /// </summary>
    void SetTextFormatter(SOLTALIX.Function<string, string> formatter);
}
