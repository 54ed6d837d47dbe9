/*
 * Keeps named color sets for a UIButton and swaps one in by ID. Awake builds the lookup from the
 * serialized array, and SwitchState applies a set through ApplyState only when its ID differs from
 * the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SOLTALIX.UI.Social
{
	[Serializable]
	public class ButtonColorState
	{
		public String ID = String.Empty;
		public Color Normal = Color.white;
		public Color Hover = Color.white;
		public Color Pressed = Color.white;
		public Color Disabled = Color.white;
	}

	[ExecuteInEditMode]
	public class ButtonColorStates : MonoBehaviour
	{
		public UIButton TargetButton;
		public ButtonColorState[] States = new ButtonColorState[0];
		
		/// <summary>
		/// Filled in Awake, where entries with null or empty IDs are skipped and a later duplicate
		/// ID replaces an earlier one.
		/// </summary>
		private Dictionary<String, ButtonColorState> _states = new Dictionary<String, ButtonColorState>();
		/// <summary>
		/// Starts empty, so the first known ID passed to SwitchState is applied.
		/// </summary>
		private String _state = String.Empty; 
		
		void Awake()
		{
			if(TargetButton == null)
				TargetButton = GetComponent<UIButton>();
			
			_states = new Dictionary<String, ButtonColorState>();
			if(States != null)
			{
				for(var i = 0; i < States.Length; i++)
				{
					if(States[i] != null && !String.IsNullOrEmpty(States[i].ID))
					{
						_states[States[i].ID] = States[i];
					}
				}
			}
		}
		
		public void SwitchState(String state)
		{
			// Unknown, empty or repeated IDs do nothing.
			if(!String.IsNullOrEmpty(state) && state != _state && _states.ContainsKey(state))
			{
				ApplyState(TargetButton, _states[state]);
				_state = state;
			}
		}
		
		private static void ApplyState(UIButton button, ButtonColorState state)
		{
			if(button != null && state != null)
			{
				button.defaultColor = state.Normal;
				button.hover = state.Hover;
				button.pressed = state.Pressed;
				button.disabledColor = state.Disabled;
				
				// Setting isEnabled twice, in either order, leaves it as it was but runs its
				// setter with the new colors already assigned.
				if(button.isEnabled)
				{
					button.isEnabled = false;
					button.isEnabled = true;
				}
				else
				{
					button.isEnabled = true;
					button.isEnabled = false;
				}
			}
		}
	}
}
