/*
 * Top bar window that wires its back button, payments button and any externally supplied
 * data-bound buttons to click handlers, and owns a TopBarModel and TopBarPresentation created in
 * SetupWindow and de-initialized in TeardownWindow. Between those calls it listens to the window
 * manager's stack changes and pushes the back-button state and each binding's enabled and locked
 * state to the presentation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SOLTALIX.UI.TopBar
{
	public class FuseTopBarOverlay : Window
	{
		public class TopBarBinding
		{
			public WindowManager.WindowLayer payoutLayer;
			public List<SOLTALIX.UI.DataBinding.Button> dataBindings;
		}
		/// <summary>
		/// Static, so every instance shares it. dataBindings is read when SetupWindow runs
		/// BindButtonCallbacks and on each stack change, so bindings added after setup get no click
		/// handler.
		/// </summary>
		public static TopBarBinding Binding = new TopBarBinding();

		BasicInputHandler backButton;
		BasicInputHandler paymentsButton;

		TopBarModel _model;
		TopBarPresentation _presentation;
		EB.Action<WindowManager.WindowLayer> _safeStackChangeNotif;

		protected override void SetupWindow()
		{
			base.SetupWindow();

			backButton = EB.Util.FindComponentUnder<BasicInputHandler>(this.gameObject, "BackButton");
			backButton.EventListener.onClick += EB.SafeAction.Wrap<GameObject>(this, OnBackButtonClick);

			paymentsButton = EB.Util.FindComponentUnder<BasicInputHandler>(this.gameObject, "PaymentsButton");
			paymentsButton.EventListener.onClick += EB.SafeAction.Wrap<GameObject>(this, OnPaymentsButtonClick);

			BindButtonCallbacks();

			// Kept in a field so TeardownWindow removes the same delegate instance that was added
			// here.
			_safeStackChangeNotif = EB.SafeAction.Wrap<WindowManager.WindowLayer>(this, OnStackChange);
			windowManager.StackChangeNotification += _safeStackChangeNotif;

			_model = new TopBarModel();
			_model.Init();

			_presentation = new TopBarPresentation();
			_presentation.Init(this, _model);
		}

		protected override void TeardownWindow()
		{
			if (_presentation != null) _presentation.DeInit();
			if (_model != null) _model.DeInit();

			windowManager.StackChangeNotification -= _safeStackChangeNotif;
		}

		private void BindButtonCallbacks()
		{
			if (Binding.dataBindings == null)
			{
				return;
			}

			ButtonInfo[] buttons = EB.Util.FindAllComponents<ButtonInfo>(gameObject);
			for (int i = 0; i < Binding.dataBindings.Count; i++)
			{
				SOLTALIX.UI.DataBinding.Button binding = Binding.dataBindings[i];
				// Each binding attaches its OnClick to the first ButtonInfo with a matching
				// buttonId that also has a BasicInputHandler; the break skips any later matches.
				for (int j = 0; j < buttons.Length; j++)
				{
					if (buttons[j].buttonId != binding.buttonId)
					{
						continue;
					}

					BasicInputHandler button = EB.Util.FindComponent<BasicInputHandler>(buttons[j].gameObject);
					if (button != null)
					{
						button.EventListener.onClick += binding.OnClick;
						break;
					}
				}
			}
		}

		private void OnBackButtonClick(GameObject button)
		{
			windowManager.HandleBackButton();
		}

		private void OnPaymentsButtonClick(GameObject button)
		{
			WindowManager.WindowInfo info = WindowManager.Instance.GetWindow(Binding.payoutLayer, "FusePayoutsScreen");
			// A payouts screen that exists and is in any state other than CLOSED is left alone, so
			// repeated taps open it only once.
			if (info != null && info.window != null && info.window.state != Window.State.CLOSED)
			{
				return;
			}

			WindowManager.Instance.Open(Binding.payoutLayer, "FusePayoutsScreen");
		}

		private void OnStackChange(WindowManager.WindowLayer layer)
		{
			if (_presentation != null)
			{
				_presentation.UpdateBackButton();
			}

			var bindings = Binding.dataBindings;
			if (bindings != null)
			{
				for (int i = 0; i < bindings.Count; i++)
				{
					SOLTALIX.UI.DataBinding.Button button = bindings[i];
					_presentation.UpdateButton(button.buttonId, button.IsEnabled(), button.IsLocked());
				}
			}
		}
	}
}
