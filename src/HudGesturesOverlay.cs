/*
 * Shows a tutorial overlay that presents one gesture hint at a time, filling the title,
 * instruction and orientation labels with the strings stored for that gesture. On first entry it
 * finds its child widgets and builds a table that maps each gesture to a container and three
 * strings. Every entry then hides all containers and stops the overlay at once. PlayGesture clears
 * the previous gesture before showing the new one and fading the main panel in. Stop fades the
 * panel out and turns rendering off when the fade ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudGesturesOverlay : Window
{
	private UITransition _mainTransition;

	private UIWidget _mainWidget;

	private UILabel _titleLabel;

	private UILabel _instructionLabel;

	private UILabel _orientationLabel;

	private HudGesturesOverlay.GestureContainer _holdGestureContainer;

	private HudGesturesOverlay.GestureContainer _swipeGestureContainer;

	private HudGesturesOverlay.GestureContainer _swipeUpDownGestureContainer;

	private Dictionary<HudGesturesOverlay.Gesture, HudGesturesOverlay.GestureData> _gestureData;

	/// <summary>
	/// Records which gesture's container is shown so StopGesture can hide it; None means no
	/// container is shown.
	/// </summary>
	private HudGesturesOverlay.Gesture _activeGesture;

	public void PlayGesture(HudGesturesOverlay.Gesture gesture)
	{
		this.StopGesture();
		// With None, no container is shown and the labels keep their previous text, but the panel
		// still fades in.
		if (gesture != HudGesturesOverlay.Gesture.None)
		{
			// The indexer throws for a gesture missing from the table, so only Block, Dodge and
			// Sidestep can be played.
			HudGesturesOverlay.GestureData gestureData = this._gestureData[gesture];
			gestureData.Show();
			this._titleLabel.text = gestureData.Title;
			this._titleLabel.MarkAsChanged();
			this._instructionLabel.text = gestureData.Instruction;
			this._instructionLabel.MarkAsChanged();
			this._orientationLabel.text = gestureData.Orientation;
			this._orientationLabel.MarkAsChanged();
			this._activeGesture = gesture;
		}
		this._mainWidget.isRendering = true;
		// Pausing the fade-out first halts a fade-out that Stop may have started, so it does not
		// run alongside the new fade-in.
		this._mainTransition.Out.Pause();
		this._mainTransition.In.Play(null, false);
	}

	public void Stop(bool immediate = false)
	{
		this.StopGesture();
		this._mainTransition.In.Pause();
		// Immediate skips the fade and turns rendering off at once; WindowEnter uses this to start
		// from a hidden state.
		if (!immediate)
		{
			this._mainTransition.Out.Play(new EB.Action(this.OnTransitionOutComplete), false);
		}
		else
		{
			this.OnTransitionOutComplete();
		}
	}

	protected override void WindowEnter(bool isFirstEntry)
	{
		base.WindowEnter(isFirstEntry);
		// The lookups and the gesture table are built only once and reused on later entries.
		if (isFirstEntry)
		{
			GameObject pivot = EB.Util.GetObjectExactMatch(base.gameObject, "Pivot");
			this._mainWidget = pivot.GetComponent<UIWidget>();
			this._mainTransition = pivot.GetComponent<UITransition>();
			this._titleLabel = EB.Util.FindComponentUnder<UILabel>(base.gameObject, "TitleLabel");
			this._instructionLabel = EB.Util.FindComponentUnder<UILabel>(base.gameObject, "InstructionLabel");
			this._orientationLabel = EB.Util.FindComponentUnder<UILabel>(base.gameObject, "OrientationLabel");
			GameObject holdGestureObject = EB.Util.GetObjectExactMatch(pivot, "HoldGesture");
			this._holdGestureContainer = new HudGesturesOverlay.GestureContainer(holdGestureObject);
			GameObject swipeGestureObject = EB.Util.GetObjectExactMatch(pivot, "SwipeGesture");
			this._swipeGestureContainer = new HudGesturesOverlay.GestureContainer(swipeGestureObject);
			GameObject swipeUpDownGestureObject = EB.Util.GetObjectExactMatch(pivot, "SwipeUpDownGesture");
			this._swipeUpDownGestureContainer = new HudGesturesOverlay.GestureContainer(swipeUpDownGestureObject);
			this._gestureData = new Dictionary<HudGesturesOverlay.Gesture, HudGesturesOverlay.GestureData>();
			this._gestureData[HudGesturesOverlay.Gesture.Block] = new HudGesturesOverlay.GestureData(this._holdGestureContainer, "ID_TUT_FIGHT_BLOCK", "ID_TUT_FIGHT_PRESS_HOLD", "ID_TUT_FIGHT_ONLEFT");
			// Dodge has an empty orientation string, so the orientation label is blank for it.
			this._gestureData[HudGesturesOverlay.Gesture.Dodge] = new HudGesturesOverlay.GestureData(this._swipeGestureContainer, "ID_TUT_FIGHT_DODGE", "ID_TUT_FIGHT_SWIPE_LEFT", string.Empty);
			this._gestureData[HudGesturesOverlay.Gesture.Sidestep] = new HudGesturesOverlay.GestureData(this._swipeUpDownGestureContainer, "ID_TUT_FIGHT_RANGE_SIDESTEP", "ID_TUT_FIGHT_SWIPE", "ID_TUT_FIGHT_SWIPE_UP_OR_DOWN");
		}
		// All three containers are hidden directly because StopGesture only hides the container
		// named by _activeGesture, which is None on first entry.
		this._holdGestureContainer.Hide();
		this._swipeGestureContainer.Hide();
		this._swipeUpDownGestureContainer.Hide();
		this.Stop(true);
	}

	private void StopGesture()
	{
		// None has no table entry, so it must be skipped here.
		if (this._activeGesture != HudGesturesOverlay.Gesture.None)
		{
			this._gestureData[this._activeGesture].Hide();
		}
		this._activeGesture = HudGesturesOverlay.Gesture.None;
	}

	private void OnTransitionOutComplete()
	{
		this._mainWidget.isRendering = false;
	}

	public enum Gesture
	{
		None,
		Block,
		Dodge,
		Sidestep
	}

	/// <summary>
	/// Pairs a widget with its transition: Show turns rendering on and plays the fade-in, and Hide
	/// turns rendering off and pauses that fade-in.
	/// </summary>
	private class GestureContainer
	{
		private UIWidget _widget;

		private UITransition _transition;

		public GestureContainer(GameObject container)
		{
			this._widget = container.GetComponent<UIWidget>();
			this._transition = container.GetComponent<UITransition>();
		}

		public void Show()
		{
			this._widget.isRendering = true;
			this._transition.In.Play(null, false);
		}

		public void Hide()
		{
			this._widget.isRendering = false;
			this._transition.In.Pause();
		}
	}

	/// <summary>
	/// Holds a gesture's container and the three strings that PlayGesture copies into the labels.
	/// </summary>
	private class GestureData
	{
		public HudGesturesOverlay.GestureContainer Container;

		public string Title;

		public string Instruction;

		public string Orientation;

		public GestureData(HudGesturesOverlay.GestureContainer container, string title, string instruction, string orientation)
		{
			this.Container = container;
			this.Title = title;
			this.Instruction = instruction;
			this.Orientation = orientation;
		}

		public void Show()
		{
			this.Container.Show();
		}

		public void Hide()
		{
			this.Container.Hide();
		}
	}
}
