using System.Collections.Generic;
using UnityEngine;

namespace EB
{
    /// <summary>
    /// One camera shared by the screens that show the 3D scene. Each requester pushes its settings
    /// on a stack; the request with the highest priority (the latest one among equals) holds the
    /// camera, which goes under its Parent. Requests count once the deferred renderer's camera is
    /// ready.
    /// </summary>
    public class EBSharedCameraController : MonoBehaviour
    {
        protected static EBSharedCameraController _Instance;

        protected readonly List<SharedCameraSettings> _CameraStack = new List<SharedCameraSettings>();

        private Camera _camera;

        private SharedCameraSettings _current;

        void Awake()
        {
            _Instance = this;
        }

        void OnDestroy()
        {
            if (_Instance == this)
            {
                _Instance = null;
            }
        }

        void Update()
        {
            if (_camera == null && EB.Rendering.EBDeferredCamera.FindActiveCamera(ref _camera))
            {
                OnDeferredReady();
            }
        }

        protected virtual void OnDeferredReady()
        {
            CheckCameraUpdate();
        }

        /// <summary>
        /// Called with the requesters of the settings left and taken (null for none).
        /// </summary>
        protected virtual void OnCameraSettingsSet(string previousSettings, string newSettings)
        {
        }

        protected Camera RequestCamera(SharedCameraSettings settings)
        {
            if (!_CameraStack.Contains(settings))
            {
                _CameraStack.Add(settings);
            }
            CheckCameraUpdate();
            return _camera;
        }

        protected void ReturnCamera(SharedCameraSettings settings)
        {
            _CameraStack.Remove(settings);
            CheckCameraUpdate();
        }

        protected bool IsCurrentCamera(SharedCameraSettings settings)
        {
            return _current != null && _current == settings;
        }

        /// <summary>
        /// Hands the camera to the request that now holds it.
        /// </summary>
        protected void CheckCameraUpdate()
        {
            if (_camera == null)
            {
                return;
            }
            SharedCameraSettings top = null;
            foreach (SharedCameraSettings settings in _CameraStack)
            {
                if (top == null || settings.GetPriority() >= top.GetPriority())
                {
                    top = settings;
                }
            }
            if (top == _current)
            {
                return;
            }
            SharedCameraSettings previous = _current;
            _current = top;
            if (top != null && top.Parent != null)
            {
                _camera.transform.SetParent(top.Parent, false);
                _camera.transform.localPosition = Vector3.zero;
                _camera.transform.localRotation = Quaternion.identity;
            }
            OnCameraSettingsSet(previous != null ? previous.Requester : null, top != null ? top.Requester : null);
        }
    }
}
