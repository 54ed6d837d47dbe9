/*
 * Looks up camera settings by matching a string key against each entry's Requester in
 * CameraSettingsList, and passes the first match to the base controller's request, return and
 * current-camera methods. A base camera is placed at the bottom of the shared stack once the
 * controller is ready, and is the only entry left after a disconnect. A flag is cleared when
 * settings change away from the base camera and set again on the next frame, so IsActive reports
 * true only a frame after that switch.
 */
using EB;
using UnityEngine;
using System.Collections.Generic;

public class TformSharedCameraController : EBSharedCameraController
{
  [System.Serializable]
  public class TformSharedCameraSettings : SharedCameraSettings
  {
    public Priority CameraPriority;

    /// <summary>
    /// The enum value becomes the priority number, so Board yields 1 and Fight 3.
    /// </summary>
    public override int GetPriority()
    {
      return (int)CameraPriority;
    }
  }

  public List<TformSharedCameraSettings> CameraSettingsList = new List<TformSharedCameraSettings>();

  [SerializeField]
  protected TformSharedCameraSettings _baseCamera;
  
  /// <summary>
  /// Starts true, so IsActive depends only on the current camera until settings first move off the
  /// base camera.
  /// </summary>
  private bool _cameraHasRendered = true;

  private EB.Action _safeOnCameraRendered;

  public enum Priority
  {
    None = 0,
    Board,
    CharacterScreen,
    Fight
  }

  public static TformSharedCameraController Instance
  {
    get
    {
      return EBSharedCameraController._Instance as TformSharedCameraController;
    }
  }

  protected override void OnDeferredReady()
  {
    // Added before the base call so the stack already holds the base camera when
    // base.OnDeferredReady runs.
    _CameraStack.Add(_baseCamera);
    base.OnDeferredReady();
  }

  public bool IsActive()
  {
    return (!IsCurrentCamera(_baseCamera) && _cameraHasRendered);
  }

  public TformSharedCameraSettings GetCameraSettings( string key )
  {
    for( int i = 0; i < CameraSettingsList.Count; ++i )
    {
      if( key == CameraSettingsList[i].Requester )
      {
        return CameraSettingsList[i];
      }
    }

    // Unlike the other key lookups, which return null or false or do nothing, an unknown key here
    // is logged and thrown.
    UnityEngine.Debug.LogError("[SCC] Invalid Camera settings key: " + key);
    throw new System.Exception("Invalid Camera settings key: " + key);
  }

  public Camera RequestCamera(string key, Transform parent = null)
  {
    for( int i = 0; i < CameraSettingsList.Count; ++i )
    {
      if( key == CameraSettingsList[i].Requester )
      {
        if( parent != null )
        {
          // The parent is stored on the shared settings entry, so later requests with this key
          // that pass no parent keep it.
          CameraSettingsList[i].Parent = parent;
        }
        return RequestCamera( CameraSettingsList[i] );
      }
    }

    return null;
  }

  public void ReturnCamera(string key)
  {
    for( int i = 0; i < CameraSettingsList.Count; ++i )
    {
      if( key == CameraSettingsList[i].Requester )
      {
        ReturnCamera( CameraSettingsList[i] );
        return;
      }
    }
  }

  public bool IsCurrentCamera(string key)
  {
    for( int i = 0; i < CameraSettingsList.Count; ++i )
    {
      if( key == CameraSettingsList[i].Requester )
      { 
        return IsCurrentCamera( CameraSettingsList[i] );
      }
    }

    return false;
  }

  public void HandleOnDisconnect()
  {
   // Drops every requested camera, leaving only the base, before CheckCameraUpdate applies the
   // change.
   _CameraStack.Clear();
   _CameraStack.Add( _baseCamera );
   CheckCameraUpdate(); 
  }

  protected override void OnCameraSettingsSet(string previousSettings, string newSettings)
  {
    if( previousSettings == _baseCamera.Requester)
    {
      _cameraHasRendered = false;
    }

    if(_safeOnCameraRendered == null)
    {
      // Wrapped once and cached, so repeated settings changes reuse the same delegate.
      _safeOnCameraRendered = SafeAction.Wrap(this, CameraHasRendered );
    }

    EB.Coroutines.NextFrame(_safeOnCameraRendered);
  }

  private void CameraHasRendered()
  {
    _cameraHasRendered = true;
  }
}
