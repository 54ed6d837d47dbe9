/*
 * Keeps a tree of social hub states read from a JSON array, tracks which state is current, and
 * answers lookup and availability queries by state name. LoadStateInfos fills AvailableStates, and
 * each StateInfo builds its child StateInfos recursively from its data. FindState and ChangeState
 * search that tree depth-first by name. ChangeState raises OnStateChanged only when the name
 * differs from the current one and a match exists. StateIsDisabled combines a tuning switch with
 * per-state models, which StateInfo creates on first use from a type name.
 */
using SOLTALIX.UI.Social;
using EB.Sparx;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SOLTALIX.UI.Social
{
	public abstract class ISocialHubModel : MonoBehaviour {

		public List<StateInfo> AvailableStates { get; protected set; }

		public event EB.Action OnStateChanged;
		public EB.Action<string> OnChatUpdated;

		public virtual StateInfo FindState(string stateName)
		{
			return GetState(AvailableStates, stateName);
		}
		/// <summary>
		/// Pre-order search: each node is checked before its children, so if names repeat, the
		/// first match in that order wins. It recurses only when StateData.Children is non-null,
		/// but it walks ChildStates. Returns null when nothing matches. The states list must be
		/// non-null, which means AvailableStates must be set before FindState or ChangeState run.
		/// </summary>
		protected virtual StateInfo GetState(List<StateInfo> states, string stateName)
		{
			for(int curStateIndex = 0; curStateIndex < states.Count; curStateIndex++)
			{
				if (states[curStateIndex].StateData.Name == stateName)
				{
					return states[curStateIndex];
				}

				if (states[curStateIndex].StateData.Children != null)
				{
					StateInfo childState = GetState(states[curStateIndex].ChildStates, stateName);
					if (childState != null)
					{
						return childState;
					}
				}
			}
			return null;
		}

		public virtual void ChangeState(string stateName)
		{
			// Asking for the current ID again does nothing and raises no event. An unknown name
			// leaves CurrentState and CurrentStateID unchanged without any log.
			if(CurrentStateID != stateName)
			{
				StateInfo newState = GetState(AvailableStates, stateName);
				if(newState != null)
				{
					CurrentState = newState;
					CurrentStateID = stateName;
					if (OnStateChanged != null)
						OnStateChanged();
				}
			}
		}

		public class StateInfo
		{
			public SocialHubStateData StateData;
			public GameObject Instance;
			public List<StateInfo> ChildStates;

			private SocialStateModelBase _model;
			/// <summary>
			/// The model is created on first read: the type is looked up by StateData.ModelName,
			/// fetched from the shared model manager, and tagged with this state's name. If that
			/// fails, _model stays null, so every later read tries again and logs the warning
			/// again.
			/// </summary>
			public SocialStateModelBase Model
			{
				get 
				{ 
					if(_model == null && StateData != null && !string.IsNullOrEmpty(StateData.ModelName))
					{
						SerializationHelpers.ReflectedType modelType = SerializationHelpers.FindType(StateData.ModelName);
						if(modelType != null && modelType.Type != null)
							_model = SocialStateModelManager.Instance.GetModelByType(modelType.Type);
						if(_model != null)
							_model.StateName = StateData.Name;
						else
							EB.Debug.LogWarning("Could not create model '{0}'", StateData.ModelName);
					}
					return _model; 
				}
			}

			public SocialStateBase Presentation;
			/// <summary>
			/// Adds a component of the type named by PresentationName to Instance and passes it
			/// StateData. Once a presentation exists, further calls do nothing. Instance must be
			/// assigned before the call, or an error is logged and nothing is created.
			/// </summary>
			public void InstantiatePresentation()
			{
				if(Presentation == null)
				{
					if (Instance != null)
					{
						SerializationHelpers.ReflectedType presentationType = SerializationHelpers.FindType(StateData.PresentationName);
						if(presentationType != null && presentationType.Type != null)
							Presentation = Instance.AddComponent(presentationType.Type) as SocialStateBase;
						if(Presentation == null)
							EB.Debug.LogError("Could not create presentation '{0}'", StateData.PresentationName);
						else
							Presentation.SetStateData(StateData);
					}
					else
					{
						EB.Debug.LogError("Missing Instance on state '{0}'", StateData.Name);
					}
				}
			}

			public StateInfo(Hashtable data)
			{
				StateData = new SocialHubStateData(data);
				InitializeChildStates();
			}
			public StateInfo(SocialHubStateData stateData)
			{
				StateData = stateData;
				InitializeChildStates();
			}

			/// <summary>
			/// The whole subtree is built in the constructor, with one child StateInfo for each
			/// non-null entry in StateData.Children. A null StateData gives an empty child list.
			/// </summary>
			protected void InitializeChildStates()
			{
				if (StateData != null)
				{
					ChildStates = new List<StateInfo>(StateData.Children.Count);
					for (int curChildIndex = 0; curChildIndex < StateData.Children.Count; curChildIndex++)
					{
						if (StateData.Children[curChildIndex] != null)
						{
							ChildStates.Add(new StateInfo(StateData.Children[curChildIndex]));
						}
					}
				}
				else
				{
					ChildStates = new List<StateInfo>(1);
				}
			}
		}
		public virtual string CurrentStateID { get; protected set; }
		public virtual StateInfo CurrentState { get; protected set; }

		/// <summary>
		/// Returns true if any node in this subtree named stateName has no model or has a model
		/// whose IsStateAccessible is false. A missing model counts as disabled. Children are
		/// checked only when this node was not already disabled.
		/// </summary>
		protected virtual bool IsStateDisabledByModel(string stateName, StateInfo state)
		{
			bool disabled = false;
			if (state != null)
			{
				if (state.StateData.Name == stateName)
				{
					SocialStateModelBase model = state.Model;
					if (model != null)
					{
						disabled = !model.IsStateAccessible();
					}
					else
					{
						EB.Debug.LogError("Model not found for social state '{0}': default to disabled", stateName);
						disabled = true;
					}
				}

				if (!disabled && state.ChildStates != null)
				{
					for (int curIndex = 0; curIndex < state.ChildStates.Count; curIndex++)
					{
						StateInfo childState = state.ChildStates[curIndex];
						disabled |= IsStateDisabledByModel(stateName, childState);
					}
				}
			}
			return disabled;
		}

		/// <summary>
		/// If tuning reports the state as disabled, the model checks are skipped. Example: tuning
		/// enables "Chat", but a node named "Chat" has a model that returns false from
		/// IsStateAccessible, so the result is true. With no Tuning instance, only the models
		/// decide. A name found nowhere in the tree gives false.
		/// </summary>
		public virtual bool StateIsDisabled(string stateName)
		{
			Tuning tuning = Tuning.Instance;
			bool disabled = false;
			if(tuning != null)
			{
				disabled = !tuning.IsSocialHubStateEnabled(stateName);
			}

			if(AvailableStates != null)
			{
				for(int curStateIndex = 0; curStateIndex < AvailableStates.Count && !disabled; curStateIndex++)
				{
					disabled = IsStateDisabledByModel(stateName, AvailableStates[curStateIndex]);
				}
			}
			return disabled;
		}

		/// <summary>
		/// Expects a top-level JSON array of objects, and entries that are not objects are skipped.
		/// Any other input logs an error and leaves an empty list. AvailableStates is replaced as a
		/// whole, while CurrentState and CurrentStateID keep their old values.
		/// </summary>
		public virtual void LoadStateInfos(string serializedJSON)
		{
			object value = EB.JSON.Parse(serializedJSON);
			ArrayList stateDataList = value as ArrayList;
			List<StateInfo> states = null;

			if (stateDataList != null)
			{
				states = new List<StateInfo>(stateDataList.Count);

				if (stateDataList != null)
				{
					for (int curState = 0; curState < stateDataList.Count; curState++)
					{
						Hashtable stateData = stateDataList[curState] as Hashtable;
						if (stateData != null)
						{
							StateInfo newState = new StateInfo(stateData);
							states.Add(newState);
						}
					}
				}
			}
			else
			{
				EB.Debug.LogError("bad JSON");
				states = new List<StateInfo>(1);
			}

			AvailableStates = states;

			if (AvailableStates == null || AvailableStates.Count < 1)
			{
				EB.Debug.LogError("No available states! JSON parsing error?");
			}
		}
	}
}
