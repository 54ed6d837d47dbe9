using EB.Sparx;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SOLTALIX.UI.Social
{
    /// <summary>
    /// Manager that keeps track of all the SocialState models in our scene. Allows other objects to retreive a particular 
    /// model by calling to the manager.
    /// </summary>
    public class SocialStateModelManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake with no check, so if a second manager wakes it replaces the first as
        /// the instance.
        /// </summary>
        public static SocialStateModelManager Instance { get; private set; }
        private bool _isListening = false;
        private Dictionary<Type, SocialStateModelBase> _registeredModels = new Dictionary<Type, SocialStateModelBase>();

        #region Public Methods

        /// <summary>
        /// Get a SocialStateModel by type, instantiating a component on the model manager object if the model doesn't exist
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public SocialStateModelBase GetModelByType(Type t)
        {
            if (t == null)
            {
                return null;
            }

            SocialStateModelBase model = null;
            // The null check also catches a destroyed component still held in the map, since
            // Unity's overloaded equality reports destroyed objects as null; a fresh one is then
            // created.
            if (!_registeredModels.TryGetValue(t, out model) || model == null)
            {
                model = CreateModelByType(t);
                // A failed creation is not stored, so the next call for the same type tries
                // again and the listening calls below never meet a missing model.
                if (model != null)
                {
                    _registeredModels[t] = model;
                }
            }
            return model;
        }

        /// <summary>
        /// Registers a SocialState model with this manager
        /// </summary>
        /// <param name="model"></param>
        public void RegisterModel(SocialStateModelBase model)
        {
            if (model == null)
            {
                return;
            }
            // Keyed by the runtime type, so registering a second model of the same type replaces
            // the first.
            _registeredModels[model.GetType()] = model;
        }

        /// <summary>
        /// Unregisters a SocialState model with this manager
        /// </summary>
        /// <param name="model"></param>
        public void UnregisterModel(SocialStateModelBase model)
        {
            if (model == null)
            {
                return;
            }
            // Removes whatever is stored under this type, even if it is a different instance from
            // the one passed in.
            _registeredModels.Remove(model.GetType());
        }

        public void BeginListeningToSparxManagers()
        {
            if (_isListening == false)
            {
                _isListening = true;

                // Only models registered at this moment are started; a model added later while
                // listening is not started by this manager.
                foreach (var model in _registeredModels.Values)
                {
                    model.BeginListeningToSparxManagers();
                }
            }
        }

        public void StopListeningToSparxManagers()
        {
            if (_isListening)
            {
                _isListening = false;

                foreach (var model in _registeredModels.Values)
                {
                    model.StopListeningToSparxManagers();
                }
            }
        }

        #endregion

        #region Private Methods

        private SocialStateModelBase CreateModelByType(Type t)
        {
            if (!SerializationHelpers.DerivesFrom(t, typeof(SocialStateModelBase)))
            {
                EB.Debug.LogError("Model type must derive from SocialStateModelBase");
                return null;
            }

            // The model is added as a component on the manager's own object, so it is destroyed
            // together with the manager.
            return this.gameObject.AddComponent(t) as SocialStateModelBase;
        }

        void Awake()
        {
            SocialStateModelManager.Instance = this;
        }

        #endregion
    }
}
