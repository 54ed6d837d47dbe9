using System;
using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

namespace SOLTALIX.UI.Gacha
{
    /// <summary>
    /// Model holding gacha data.
    /// Maintain a list of the currently active free boxs.
    /// </summary>
    public class FreeGachaModel : MonoBehaviour
    {
        /// <summary>
        /// Configuration variables.
        /// </summary>
        public static FreeGachaModelConfig Config = new FreeGachaModelConfig();

        /// <summary>
        /// Set during initialisation.
        /// </summary>
        public ModelState InitState { get; private set; }

        /// <summary>
        /// Call when something happens in the model.
        /// </summary>
        public EB.Action OnDataUpdated;
        
        /// <summary>
        /// Boxes that are currently active and free.
        /// </summary>
        public List<GachaBox> Boxes;

        /// <summary>
        /// Convenience method to select the box that's closest to becoming free.
        /// </summary>
        /// <returns></returns>
        public GachaBox GetBestFreeBox()
        {
            GachaBox bestBox = null;
            if (Boxes != null)
            {
                for (int i = 0; i < Boxes.Count; ++i)
                {
                    GachaBox box = Boxes[i];
                    if (box != null && box.IsFreeBox)
                    {
                        // Lowest FreeSecondsRemaining wins; on a tie the higher SortKey wins, e.g.
                        // two boxes at 0 seconds with keys 3 and 7 give the key 7 box.
                        if (bestBox == null || ((bestBox.FreeSecondsRemaining > box.FreeSecondsRemaining) || (bestBox.FreeSecondsRemaining == box.FreeSecondsRemaining && bestBox.SortKey < box.SortKey)))
                        {
                            bestBox = box;
                        }
                    }
                }
            }
            return bestBox;
        }

        /// <summary>
        /// Start listening to the gacha manager.
        /// </summary>
        protected void Awake()
        {
            InitState = ModelState.Uninitialized;
            GachaManager gm = GetGachaManager();
            if (gm != null)
            {
                // Subscribes before the first pull so a change raised afterwards is not missed.
                gm.DataChanged += HandleDataUpdated;
                // OnDataUpdated usually has no listeners yet during Awake, so this call mainly
                // fills Boxes.
                HandleDataUpdated();
            }
        }

        /// <summary>
        /// Stop listening to the gacha manager.
        /// </summary>
        protected void OnDestroy()
        {
            GachaManager gm = GetGachaManager();
            if (gm != null)
            {
                // Looking the manager up again on destroy can log an error and set FetchDataFailed
                // if the hub is already gone.
                gm.DataChanged -= HandleDataUpdated;
            }
        }

        /// <summary>
        /// Take the new data and update the gacha collections and call the data updated.
        /// </summary>
        protected void HandleDataUpdated()
        {
            GachaManager gm = GetGachaManager();
            if (gm != null)
            {
                GachaSet gs = gm.GetGachaSet(Config.DefaultGachaSet);
                if (gs != null)
                {
                    // Boxes refers to the set's own list rather than a copy, and stays unchanged
                    // when the configured set is missing.
                    Boxes = gs.Boxes;
                    InitState = ModelState.FetchDataSucceeded;
                    if (OnDataUpdated != null)
                    {
                        OnDataUpdated();
                    }
                }
            }
        }

        /// <summary>
        /// Convenience method to fetch the Gacha Manager
        /// </summary>
        /// <returns></returns>
        protected GachaManager GetGachaManager()
        {
            Hub sparxHub = Hub.Instance;

            if (sparxHub == null)
            {
                EB.Debug.LogError("{0} > Missing SparxHub!", GetType().Name);
                // Any failed lookup, including the one in OnDestroy, marks the model as failed.
                InitState = ModelState.FetchDataFailed;
                return null;
            }

            var gm = sparxHub.GachaManager;
            if (gm == null)
            {
                EB.Debug.LogError("{0} > Missing Gacha Manager!", GetType().Name);
                InitState = ModelState.FetchDataFailed;
                return null;
            }
            return gm;
        }

        /// <summary>
        /// Configuration variables for the model and presentation.
        /// </summary>
        public class FreeGachaModelConfig
        {
            /// <summary>
            /// Static and shared by every model instance, so changing it affects all of them on
            /// their next data update.
            /// </summary>
            public string DefaultGachaSet = "base";
        }

        /// <summary>
        /// Tells you what went down in initialising the model.
        /// </summary>
        public enum ModelState
        {
            Uninitialized,
            FetchDataSucceeded,
            FetchDataFailed
        }
    }
}
