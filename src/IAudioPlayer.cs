/// <summary>
/// Audio playback: Init, settable music and SFX volume, clip events with options, and starting or
/// stopping music. Audio can be paused as a whole, or just the music, environment SFX or character
/// SFX.
/// </summary>
public interface IAudioPlayer
{
	// Properties
	float MusicVolume { get; set; }
	float SFXVolume { get; set; }

	// Interface
	void Init();

	void PostEvent( string clipName, AudioManager.AudioOptions option );
	void PlayMusic( string clipName );
	void StopMusic();

	void Pause( bool bPause );
	void PauseMusic( bool bPause );
	void PauseEnvironmentSFX( bool bPause );
	void PauseCharacterSFX( bool bPause );
}
