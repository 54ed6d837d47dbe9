using UnityEngine;

using System.Collections;
using System.Collections.Generic;

namespace SOLTALIX.UI.SystemMessage
{
	/// <summary>
	/// Drives an announcement banner through a state loop run by one coroutine. DisplayState is the
	/// loop's input, so every coroutine and click handler hands control back by setting it.
	/// </summary>
	public class SystemMessagePresentation : MonoBehaviour
	{
		// Enums
		public enum MessageDisplayState
		{
			Hidden,
			AnimatingIn,
			ShowingMessage,
			SwappingMessage,
			AnimatingOut,
			Minimized
		}

		public enum InitializationState
		{
			Uninitialized,
			Initializing,
			Initialized,
		}

		// Events
		protected MessageDisplayState _displayState = MessageDisplayState.Hidden;
		public EB.Action<MessageDisplayState> OnDisplayStateChanged;

		// exposed vars
		[System.NonSerialized]
		public ISystemMessageModel Model;
		public float TimeToShowEachMessage;
		public float PollForNewDataFrequency;
		public int MinimizedOffset;

		// properties
		public InitializationState InitState { get; protected set; }
		/// <summary>
		/// Every assignment raises OnDisplayStateChanged, even when the value does not change, so
		/// listeners can see repeated states.
		/// </summary>
		public MessageDisplayState DisplayState
		{
			get { return _displayState; }
			set
			{
				_displayState = value;
				if(OnDisplayStateChanged != null)
				{
					OnDisplayStateChanged(_displayState);
				}
			}
		}

		// member vars
		// cached refrences
		protected UILabel _systemMessageLabel;
		protected UIWidget _background;
		protected GameObject _backgroundGameObject;
		protected UITransition _systemMessageTransition;
		protected GameObject _displayContainer;
		protected EBGWidgetContainer _contentsWidgetContainer;

		// transitions
		protected UITransition.Transition _transitionIn;
		protected UITransition.Transition _transitionOut;
		protected UITransition.Transition _transitionMsgSwapIn;
		protected UITransition.Transition _transitionMsgSwapOut;
		protected UITransition.Transition _transitionCollapse;
		protected UITransition.Transition _transitionExpand;
		protected UITransition.Transition _transitionMinimize;

		// updatable widgets
		private UIWidget[] _displayWidgets;

		// display data
		protected List<string> _announcements = new List<string>();
		protected string _displayedMessage;
		protected int _curAnnouncementIndex;
		protected int _numAnnouncementsShown;

		// container dependent values
		protected int _textHeightOffset;
		protected int _maxAnnouncementTextSize;
		protected float _minimumHeight;

		// state booleans
		protected bool _hasNewData;
		protected bool _shouldAutohide = true;
		protected bool _isExpanded;
		protected bool _hasExpandCollapsePositions;

		// coroutines
		protected Coroutine _updaterCoroutine;

		// misc
		protected bool _referencesCached;

		// --
		/// Resets the view to an unitialized state
		public virtual void ResetForReEntry()
		{
		}

		/// Re-copies data from the model (useful to force refresh when we know data has changed)
		public virtual void SetData()
		{
			if(Model != null)
			{
				// The model fills the existing list by ref. The loop only acts on the new data at
				// its next wait, through _hasNewData.
				Model.GetAnnouncements(ref _announcements);
				_hasNewData = true;
			}
		}

		// returns whether or not the system message has transitions running
		protected virtual bool IsAnimating()
		{
			bool isAnimating = false;
			if(_systemMessageTransition != null)
			{
				isAnimating = _systemMessageTransition.IsPlaying;
			}
			return isAnimating;
		}

		// Updates display text and state for the current announcement
		protected virtual void UpdateToCurrentAnnouncement()
		{
			if(_curAnnouncementIndex >= 0 && _curAnnouncementIndex < _announcements.Count)
			{
				_displayedMessage = _announcements[_curAnnouncementIndex];
			}
			else
			{
				_displayedMessage = string.Empty;
			}

			if(_systemMessageLabel != null)
			{
				_systemMessageLabel.text = _displayedMessage;
			}
		}

		// returns the text height we need to allocate space for.
		// If we need to offset the message so it doesn't overlap other game
		// content then we need to take that into account here as well.
		protected virtual int GetAnnouncementsMinTextSize()
		{
			// When the label is missing, 768 is returned as a fallback height.
			int requiredHeight = 768;
			if(_announcements != null && _systemMessageLabel != null)
			{
				bool isContainerValid = (_contentsWidgetContainer != null);
				if(isContainerValid == true)
				{
					// The container is turned on only while measuring and off again afterwards.
					// Its height is read as the measured size.
					_contentsWidgetContainer.enabled = true;
				}

				string message = _systemMessageLabel.text;
				// The label is emptied so the measured height is the empty-text minimum. The real
				// text is put back afterwards, so the visible label is left as it was.
				_systemMessageLabel.text = string.Empty;

				if(isContainerValid == true)
				{
					requiredHeight = _contentsWidgetContainer.height + _textHeightOffset;
				}
				else
				{
					requiredHeight = (int)_systemMessageLabel.printedSize.y + _textHeightOffset;
				}

				_systemMessageLabel.text = message;

				if(isContainerValid == true)
				{
					_contentsWidgetContainer.enabled = false;
				}
			}
			return requiredHeight;
		}

		// returns the maximum text height allowed. Use this value to create
		// the system message panel background.
		protected virtual int GetAnnouncementsMaxTextSize()
		{
			int requiredHeight = 0;
			if(_announcements != null && _systemMessageLabel != null)
			{
				bool isContainerValid = (_contentsWidgetContainer != null);
				if(isContainerValid == true)
				{
					_contentsWidgetContainer.enabled = true;
				}

				string originalMessage = _systemMessageLabel.text;
				// Each announcement is laid out in turn and the tallest is kept. With no
				// announcements the result stays 0.
				for(int i = 0; i < _announcements.Count; ++i)
				{
					string message = _announcements[i];
					_systemMessageLabel.text = message;

					int height = 0;
					if(isContainerValid == true)
					{
						height = _contentsWidgetContainer.height;
					}
					else
					{
						height = (int)_systemMessageLabel.printedSize.y;
					}

					requiredHeight = Mathf.Max(requiredHeight, height);
				}
				_systemMessageLabel.text = originalMessage;

				if(isContainerValid == true)
				{
					_contentsWidgetContainer.enabled = false;
				}
			}
			return requiredHeight;
		}

		// returns text containing the display message
		protected virtual string GetDisplayedMessage()
		{
			if(_displayedMessage == null)
			{
				return string.Empty;
			}
			return _displayedMessage;
		}

		// returns the message that will be swapped to next time we swap messages
		protected virtual string GetNextMessage()
		{
			int numAnnouncements = _announcements.Count;
			int newIndex = -1;
			if(numAnnouncements > 0)
			{
				// Wraps around to the start. With three messages and index 2, the next index is 0.
				// An empty list gives an empty string rather than an out-of-range read.
				newIndex = (_curAnnouncementIndex + 1) % numAnnouncements;
			}

			string swappedMessage = string.Empty;
			if(newIndex >= 0)
			{
				swappedMessage = _announcements[newIndex];
			}
			return swappedMessage;
		}

		// returns whether the panel needs to adjust size because current
		// display message goes outside the bounds set by the currently
		// calculated message size
		protected virtual bool NeedsResize()
		{
			// Compares against the height cached by ShowAnnouncements. Any change in the tallest
			// message, larger or smaller, counts as a resize.
			return (GetAnnouncementsMaxTextSize() != _maxAnnouncementTextSize);
		}

		// prepares the display presentation component to be in an expanded
		// state at its next idle frame
		protected virtual void PrepareForExpandedState(bool isExpanded)
		{
			if(isExpanded == true)
			{
				_transitionExpand.PlaySafe();
			}
			else
			{
				_transitionCollapse.PlaySafe();
			}

			// The state goes back to ShowingMessage without waiting, so the loop's timed wait
			// starts over from here.
			DisplayState = MessageDisplayState.ShowingMessage;
		}

		// puts the component into a minimized state
		protected virtual void Minimize()
		{
			_transitionMinimize.PlaySafe();
			DisplayState = MessageDisplayState.Minimized;
		}

		// coroutine to swap through announcments
		protected IEnumerator AnnouncementUpdater()
		{
			InitState = InitializationState.Initializing;
			DisplayState = MessageDisplayState.Hidden;

			// Skips one frame before the first layout pass.
			yield return null;

			UpdateToCurrentAnnouncement();
			if(_transitionIn != null)
			{
				// Snaps the in-transition to its start, and the container stays inactive until
				// ShowAnnouncements turns it on.
				_transitionIn.JumpToStart();
			}
			_displayContainer.SetActive(false);

			// Create the yield for cache through use
			WaitForSeconds displaySystemMessageTime = new WaitForSeconds(TimeToShowEachMessage);
			WaitForSeconds checkForAnySystemMessageTime = new WaitForSeconds(PollForNewDataFrequency);

			_curAnnouncementIndex = 0;
			InitState = InitializationState.Initialized;
			// Every branch must yield or set a new state. The frame check at the bottom catches a
			// branch that does neither.
			while(true)
			{
				int startFrame = EB.Time.frameCount;
				switch(DisplayState)
				{
					case MessageDisplayState.Hidden:
						// check to see if there's new stuff to show
						if(_announcements.Count > 0)
						{
							// if so then bring up the box and show the first announcement
							yield return EB.Coroutines.Run(this, ShowAnnouncements());
						}
						else
						{
							yield return checkForAnySystemMessageTime;
						}
						break;
					case MessageDisplayState.Minimized:
						yield return checkForAnySystemMessageTime;
						// Minimizing resets the shown count, so the next full pass starts counting
						// from zero.
						_numAnnouncementsShown = 0;

						if(_hasNewData == true)
						{
							_hasNewData = false;
							// Parks the index on the last item. The next swap increment then wraps
							// to 0 and shows the first message after re-showing.
							_curAnnouncementIndex = (_announcements.Count > 0 ? _announcements.Count - 1 : 0);
							yield return EB.Coroutines.Run(this, HideAnnouncements());
						}
						else if(string.IsNullOrEmpty(GetNextMessage()) == true)
						{
							yield return EB.Coroutines.Run(this, HideAnnouncements());
						}
						break;
					case MessageDisplayState.ShowingMessage:
						// wait for a period of time before updating something
						yield return displaySystemMessageTime;

						// update display
						if(_hasNewData == true)
						{
							_hasNewData = false;

							// shows the new data (assumes currently displayed message is
							// shared across different data sets)
							// if the message will need to change to the new one, rehide
							// the current display, and then show the new announcements
							// do this only if the new data is of different size
							if(NeedsResize() == true)
							{
								yield return EB.Coroutines.Run(this, HideAnnouncements());
							}
							else
							{
								yield return null;
							}
						}
						else if(GetNextMessage() == string.Empty)
						{
							// hide current message if there isn't another one to go to
							// this can happen if the box or message changes from two to
							// one (in which way swapping is no longer necessary or possible)
							yield return EB.Coroutines.Run(this, HideAnnouncements());
						}
						else if(_numAnnouncementsShown >= _announcements.Count - 1)
						{
							// all announcements have been shown, so auto-hide, unless the
							// panel is currently in an expanded state
							if(_isExpanded == false || _shouldAutohide == true)
							{
								Minimize();
							}
						}
						else
						{
							// if the announcements to display has changed
							if(GetNextMessage() != _displayedMessage)
							{
								// hide current message
								yield return EB.Coroutines.Run(this, SwapMessageOut());
							}
							else
							{
								// auto-hide
								// if reach this case then we only have one thing to show, in which
								// case we wouldn't reach here the second time round. wait for
								// update to make sure we don't have issues if there was something
								// wrong in an unknown case
								if(_isExpanded == false || _shouldAutohide == true)
								{
									Minimize();
								}
								yield return null;
							}
						}

						break;
					case MessageDisplayState.SwappingMessage:
						// Counts this message as shown before the bounds check below, so the
						// wrap-around case adds to the count too.
						_curAnnouncementIndex++;
						_numAnnouncementsShown++;

						if(_curAnnouncementIndex < _announcements.Count)
						{
							UpdateToCurrentAnnouncement();

							// bring this one in
							yield return EB.Coroutines.Run(this, SwapMessageIn());
						}
						else if(_announcements.Count < 1)
						{
							// special case where we removed all announcements
							UpdateToCurrentAnnouncement();
							// kind of a hack to get the text to show the next time we come along
							yield return EB.Coroutines.Run(this, SwapMessageIn());

							yield return EB.Coroutines.Run(this, HideAnnouncements());
						}
						else
						{
							// loop back to beginning
							_curAnnouncementIndex = 0;
							UpdateToCurrentAnnouncement();

							// bring this one in
							yield return EB.Coroutines.Run(this, SwapMessageIn());
						}
						break;
					default:
						EB.Debug.LogError("Unhandled state '{0}'", DisplayState);
						yield return null;
						break;
				}
				int endFrame = EB.Time.frameCount;
				// Logs and forces a frame when a state handled no yield. Without this the loop
				// could spin without the screen updating.
				if(startFrame == endFrame)
				{
					EB.Debug.LogError("Frame not updated: state '{0}'", DisplayState);
					// gotta go to the next frame or else screen doesn't update
					yield return null;
				}
			}
		}

		// show all current announcements
		protected virtual IEnumerator ShowAnnouncements()
		{
			// Cleared until the show animation has finished and the expand and collapse targets
			// are computed. Until then, clicks cannot toggle expansion.
			_hasExpandCollapsePositions = false;

			DisplayState = MessageDisplayState.AnimatingIn;
			_displayContainer.SetActive(true);
			int requiredHeight = GetAnnouncementsMaxTextSize();
			_maxAnnouncementTextSize = requiredHeight;
			// Sizes the label to the tallest announcement and the background to that plus the
			// padding, so swaps never resize the panel.
			_systemMessageLabel.height = requiredHeight;
			_background.height = requiredHeight + _textHeightOffset;
			UpdateToCurrentAnnouncement();

			// Anchors must be final before the track positions below are read from the background
			// height.
			UpdateDisplayWidgetAnchors();

			UpdateShowAndHideTrackPositions(-_background.height);
			UpdateMinimizeTrackPositions(-_background.height + MinimizedOffset);

			// Puts the out-transition at its end, so the panel starts fully hidden before
			// animating in.
			_transitionOut.JumpToEnd(false, false);
			_transitionIn.PlaySafe();
			while(IsAnimating() == true)
			{
				yield return null;
			}

			_hasExpandCollapsePositions = UpdateExpandCollapseTrackPositions();

			DisplayState = MessageDisplayState.ShowingMessage;
		}

		// hide all announcements
		protected virtual IEnumerator HideAnnouncements()
		{
			DisplayState = MessageDisplayState.AnimatingOut;

			_transitionOut.PlaySafe();
			while(IsAnimating() == true)
			{
				yield return null;
			}

			DisplayState = MessageDisplayState.Hidden;
			_displayContainer.SetActive(false);

			// Hiding resets the shown count and the player's expand choice, and turns auto-hide
			// back on.
			_numAnnouncementsShown = 0;
			_isExpanded = false;
			_shouldAutohide = true;
		}

		// swap currently displayed announcement
		protected virtual IEnumerator SwapMessageOut()
		{
			_transitionMsgSwapOut.PlaySafe();
			while(IsAnimating() == true)
			{
				yield return null;
			}

			DisplayState = MessageDisplayState.SwappingMessage;
		}

		// swap to next announcement to be displayed
		protected virtual IEnumerator SwapMessageIn()
		{
			_transitionMsgSwapIn.PlaySafe();
			while(IsAnimating() == true)
			{
				yield return null;
			}

			DisplayState = MessageDisplayState.ShowingMessage;
		}

		// Unity events
		// --------------------------------------------------------
		// cache data we need
		protected virtual IEnumerator Start()
		{
			// When this component is used in a prefab that gets copied,
			// references such as sprites and atlasses can be lost if we don't perform this step
			// This time check also helps delay this loop until after the UIRoot screen
			// size is set, which happens in Start and which is also necessary before searching
			// for the BackgroundBoundaries
			var parentDiffTracker = EB.Util.FindComponentUpwards<SOLTALIX.UI.PrefabDiff.PrefabDiffTracker>(gameObject);
			// Waits until the parent prefab diff tracker is ready. With no tracker, caching runs
			// straight away.
			while((parentDiffTracker != null) && (parentDiffTracker.IsReady() == false))
			{
				yield return null;
			}

			CacheReferences();

			StartUpdater();
		}

		// clean up
		protected virtual void OnDestroy()
		{
			StopUpdater();
		}

		// menu functionality re-enabled
		protected virtual void OnEnable()
		{
			UICamera.onClick += GlobalOnClickHandler;
			StartUpdater();
		}

		// window loses focus
		protected virtual void OnDisable()
		{
			UICamera.onClick -= GlobalOnClickHandler;
			StopUpdater();
		}

		// starts the main coroutine
		private void StartUpdater()
		{
			// OnEnable can run before Start has cached references, so the updater starts only
			// after caching and only once.
			if(_referencesCached == true && _updaterCoroutine == null)
			{
				_updaterCoroutine = EB.Coroutines.Run(this, AnnouncementUpdater());
			}
		}

		// stops the main coroutine
		private void StopUpdater()
		{
			if(_updaterCoroutine != null)
			{
				EB.Coroutines.Stop(_updaterCoroutine);
				_updaterCoroutine = null;
			}
		}
		// --------------------------------------------------------

		// returns the first instance in the hierarchy of the type requested.
		// if a game object is specified, search for it under that child in this object
		protected T GetSceneReference<T>(string containerName = null) where T : Component
		{
			T comp = null;
			if(string.IsNullOrEmpty(containerName) == true)
			{
				comp = EB.Util.FindComponent<T>(gameObject);
				if(comp == null)
				{
					EB.Debug.LogError("{0}: Missing ref to {1}.", this.GetType().Name, typeof(T).Name);
				}
			}
			else
			{
				comp = EB.Util.FindComponentUnder<T>(gameObject, containerName);
				if(comp == null)
				{
					EB.Debug.LogError("{0}: Missing ref to {1} on {2}.", 
						this.GetType().Name, typeof(T).Name, containerName);
				}
			}
			return comp;
		}

		// update to ensure the anchors are final values before we start to modify their transitional
		// position values
		protected virtual void UpdateDisplayWidgetAnchors()
		{
			if(_displayWidgets != null)
			{
				for(int i = 0; i < _displayWidgets.Length; ++i)
				{
					_displayWidgets[i].UpdateAnchors();
				}
			}
		}

		// shrink to fit current set of messages
		protected virtual void UpdateShowAndHideTrackPositions(int newPos)
		{
			// The show target sits so that only _minimumHeight of the background is visible.
			// Expanding to -2 reveals the full height.
			Vector3 endV3 = new Vector3(0, -(_background.height - _minimumHeight), 0);

			// animate showing of the container
			UITransition.Track trackShow = _transitionIn.GetTrackWithName("Show");
			if(trackShow != null && trackShow.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
			{
				trackShow.EndVector3 = endV3;
			}

			// animate hiding of the container
			UITransition.Track trackHide = _transitionOut.GetTrackWithName("Hide");
			if(trackHide != null && trackHide.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
			{
				trackHide.EndVector3 = new Vector3(0, newPos, 0);
			}
		}

		// adjust positions to animate to based on whether multiple lines of text are required
		protected virtual bool UpdateExpandCollapseTrackPositions()
		{
			// animate expanding the container
			UITransition.Track trackExpand = _transitionExpand.GetTrackWithName("Expand");
			Vector3 v3Expand = new Vector3(0, -2, 0);
			Vector3 v3Collapse = new Vector3(0, -(_background.height - _minimumHeight), 0);
			if(trackExpand != null && trackExpand.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
			{
				trackExpand.EndVector3 = v3Expand;
			}

			// animate collapsing the container
			UITransition.Track trackCollapse = _transitionCollapse.GetTrackWithName("Collapse");
			if(trackCollapse != null && trackCollapse.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
			{
				if(trackCollapse.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
				{
					trackCollapse.EndVector3 = v3Collapse;
				}
			}

			// Expand and collapse count as distinct only when the targets differ by at least half
			// a unit. Otherwise a single-line panel cannot be toggled.
			return !EB.Util.FloatEquals(v3Expand.y, v3Collapse.y, 0.5f);
		}

		// adjust minimized position based on text height
		protected virtual void UpdateMinimizeTrackPositions(int newPos)
		{
			// animate minimizing the container
			UITransition.Track track = _transitionMinimize.GetTrackWithName("Minimize");
			if(track != null && track.Type == UITransition.Track.TYPE.TRANSITION_POSITION)
			{
				track.EndVector3 = new Vector3(0, newPos, 0);
			}
		}

		// grab refs to inspector components
		protected virtual void CacheReferences()
		{
			TimeToShowEachMessage = Tuning.Instance.SystemMessageDuration;
			PollForNewDataFrequency = Tuning.Instance.SystemMessagePollingInterval;

			_systemMessageLabel = GetSceneReference<UILabel>("SystemMessageLabel");

			// get the transition component
			_systemMessageTransition = GetSceneReference<UITransition>();

			// access the model display container
			_displayContainer = EB.Util.GetObjectExactMatch(gameObject, "DisplayContainer");

			_contentsWidgetContainer = GetSceneReference<EBGWidgetContainer>("Contents");
			_background = GetSceneReference<UIWidget>("Background");
			_backgroundGameObject = _background.gameObject;

			_transitionIn = _systemMessageTransition.GetTransition("IN");

			_transitionOut = _systemMessageTransition.GetTransition("OUT");

			_transitionMsgSwapIn = _systemMessageTransition.GetTransition("MSG_SWAP_IN");

			_transitionMsgSwapOut = _systemMessageTransition.GetTransition("MSG_SWAP_OUT");

			_transitionCollapse = _systemMessageTransition.GetTransition("COLLAPSE");

			_transitionExpand = _systemMessageTransition.GetTransition("EXPAND");

			_transitionMinimize = _systemMessageTransition.GetTransition("MINIMIZE");

			_displayWidgets = EB.Util.FindAllComponents<UIWidget>(_displayContainer);

			_contentsWidgetContainer.ForceFullUpdate();

			// Padding is the background height minus the content height. Later sizes add it back,
			// for example content 40 and background 60 give 20.
			_textHeightOffset = _background.height - _contentsWidgetContainer.height;

			// Must run after _textHeightOffset is set, because the minimum height includes it.
			_minimumHeight = GetAnnouncementsMinTextSize();

			var backgroundInputHandler = GetSceneReference<BasicInputHandler>("Background");
			backgroundInputHandler.SetOnClickEvent(OnClicked);
			_referencesCached = true;
		}

		// event handling
		// --------------------------------------------------------
		protected virtual void GlobalOnClickHandler(GameObject go)
		{
			if(InitState != InitializationState.Initialized)
			{
				return;
			}

			if(IsAnimating() == true)
			{
				return;
			}

			
			// Any click outside the banner background minimizes it, including clicks on other UI.
			if(go != _backgroundGameObject)
			{
				Minimize();
			}
		}

		// open up the rest of the announcements if there are any
		protected virtual void OnClicked(GameObject clickedGameObj)
		{
			if(InitState != InitializationState.Initialized)
			{
				return;
			}

			if(IsAnimating() == true)
			{
				return;
			}

			// When the panel is minimized the expansion flag is left alone, and the click below
			// replays the expand or collapse transition to bring it back.
			if(_hasExpandCollapsePositions == true)
			{
				if(DisplayState != MessageDisplayState.Minimized)
				{
					// toggle expansion state
					_isExpanded = !_isExpanded;
				}

				// clicking to collapse the message after expanding it means
				// the player wants to see it for the time being, so stop auto-hiding
				_shouldAutohide = false;
			}

			PrepareForExpandedState(_isExpanded);
		}

		// called from within the prefab 
		public virtual void OnCloseClicked(GameObject clickedGameObj)
		{
			if(InitState != InitializationState.Initialized)
			{
				return;
			}

			if(IsAnimating() == true)
			{
				return;
			}

			Minimize();
		}
		// --------------------------------------------------------
	}
}
