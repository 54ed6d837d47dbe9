/*
 * Extends the carousel with a full-size display of one message and a welcome header. Init fits the
 * scroll panel and container to 4:3 or other screens and fills the labels before the base setup
 * runs. A click, or the deferred callback from ForceHandleMOTDClick, makes an item current,
 * selects it and shows its entry in a full display that is created once and then reused. Dragging
 * the full display steps to the neighbouring item by screen position, and UpdateSelectedStates
 * moves the selection to whichever recycled view now holds the displayed entry.
 */
using SOLTALIX.UI.MOTD;
using EB.Sparx;
using EB;
using SOLTALIX.UI;
using UnityEngine;

public class TransformersMOTDWidget : MOTDWidget
{
	[SerializeField]
	private GameObject		 				_fullDisplayPrefab;
	
	[SerializeField]
	private GameObject		 				_fullDisplaySpawnPoint;
	
	[SerializeField]
	private GameObject						_scrollContainer; // NOTE: Connected via Prefab
	
	[SerializeField]
	private Vector3			 				_scrollContainerPosition = new Vector3(290f, 109f, 0f);
	
	[SerializeField]
	private Vector3			 				_scrollContainerPosition4x3 = new Vector3(320f, 109f, 0f);
	
	[SerializeField]
	private float			 				_scrollViewWidth = 500f;

	[SerializeField]
	private float			 				_scrollViewWidth4x3 = 400f;

	[SerializeField]
	private UILabel							_welcomeLabel;

	[SerializeField]
	private UILabel							_userNameLabel;

	[SerializeField]
	private UIAnchor						_dividerAnchor;
	
	/// <summary>
	/// Created on first use in SetMOTDDisplay and kept afterwards; Reset only hides it.
	/// </summary>
	private TransformersMOTDFullDisplay		_motdFullDisplay;
	private TransformersMOTDItem 			_currentItem;

	public TransformersMOTDItem CurrentItem
	{
		get { return _currentItem; }
	}

	/// <summary>
	/// Runs before base.Init but resizes _scrollViewPanel, which Awake has already cached.
	/// </summary>
	public override void Init(MOTDModel model, GameObject itemPrefab)
	{
		if (_scrollContainer != null)
		{
			float aspectRatio = UIResolutionManager.Instance.GetAspectRatio();
			// Ratios between 1.3 and 1.34 count as 4:3, for example 1024 / 768 ≈ 1.333, and get
			// the 4x3 width and position.
			bool is4By3 = (aspectRatio > 1.3f && aspectRatio < 1.34f);
			if (is4By3)
			{
				_scrollViewPanel.SetRect(0f, 0f, _scrollViewWidth4x3, _scrollViewPanel.height);
				_scrollContainer.transform.localPosition = _scrollContainerPosition4x3;
			}
			else
			{
				_scrollViewPanel.SetRect(0f, 0f, _scrollViewWidth, _scrollViewPanel.height);
				_scrollContainer.transform.localPosition = _scrollContainerPosition;
			}

			FuseUtil.SafeEnabled(_dividerAnchor, true);
		}

		FuseUtil.SafeSetText(_welcomeLabel, "ID_UI_COMMON_WELCOME_USER");

		// Falls back to an empty name when the hub, login manager or local user is absent.
		string userName = (EB.Sparx.Hub.Instance != null && EB.Sparx.Hub.Instance.LoginManager != null && EB.Sparx.Hub.Instance.LoginManager.LocalUser != null) ? EB.Sparx.Hub.Instance.LoginManager.LocalUser.Name : string.Empty;
		FuseUtil.SafeSetText(_userNameLabel, userName);

		base.Init(model, itemPrefab);
	}

	/// <summary>
	/// Drops the incoming callback and shows the item at once.
	/// </summary>
	protected override void HandleMOTDClick(TransformersMOTDItem item, MOTDTemplate data, EB.Action onReadyCallback = null)
	{
		base.HandleMOTDClick(item, data, null);

		ShowItem(item);
	}

	/// <summary>
	/// Returns the first item whose assigned entry equals data, or null.
	/// </summary>
	public TransformersMOTDItem GetMatchingItem(TransformersMOTDItem item, MOTDTemplate data)
	{
		TransformersMOTDItem matchingItem = null;

		if (!FuseUtil.IsNullOrEmpty(_motdItems))
		{
			for (int i = 0; i < _motdItems.Count; ++i)
			{
				if (_motdItems[i] != null && _motdItems[i].AssignedData == data)
				{
					matchingItem = _motdItems[i];
					break;
				}
			}
		}

		return matchingItem;
	}

	/// <summary>
	/// Showing the item waits for the ready callback passed to OnMOTDClicked; if OnMOTDClicked is
	/// unset, the callback never runs and nothing is shown.
	/// </summary>
	public void ForceHandleMOTDClick(TransformersMOTDItem item, MOTDTemplate data)
    {
		base.HandleMOTDClick(item, data, SafeAction.Wrap(this, delegate()
		{			
			if (Tuning.Instance != null && Tuning.Instance.TopBarDisplayMode == TransformersTopBarPresentation.TopBarDisplayModes.AlwaysShowOnMOTDandBase)
			{
				TransformersMenuBar.Instance.ShowHideNavigationButtons(false, false, true);
			}

			ShowItem(item);

			BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.UiAnimation, null);
		}));
	}

	private void ShowItem(TransformersMOTDItem item)
	{
		SetCurrentItem(item);
		_currentItem.SelectItem();
		SetMOTDDisplay();
	}
	
	/// <summary>
	/// Sorting by x makes list order match screen order. Dragging left picks the next item to the
	/// right, wrapping from last to first; dragging right picks the item to the left, wrapping from
	/// first to last. If the current item is not found, nothing changes.
	/// </summary>
	private void OnFullDisplayDragged(bool draggedLeft)
	{
		TransformersMOTDItem nextItem = _currentItem;

		_motdItems.Sort(MOTDItemSortByPos);
		for (int i = 0; i < _motdItems.Count; ++i)
		{
			if (draggedLeft)
			{
				if (_motdItems[i] == _currentItem)
				{
					if (i < _motdItems.Count - 1)
					{
						nextItem = _motdItems[i + 1];
					}
					else
					{
						nextItem = _motdItems[0];
					}
				}
			}
			else
			{
				if (_motdItems[i] == _currentItem)
				{
					if (i == 0)
					{
						nextItem = _motdItems[_motdItems.Count - 1];
					}
					else
					{
						nextItem = _motdItems[i - 1];
					}
				}	
			}
		}

		if (nextItem != _currentItem)
		{
			ShowItem(nextItem);
		}
	}

	/// <summary>
	/// The new item is centred when IsPartiallyClipping reports clipping at the 0.5 setting or the
	/// panel says its position is not visible.
	/// </summary>
	private void SetCurrentItem(TransformersMOTDItem item)
	{
		if (_currentItem != null)
		{
			_currentItem.DeselectItem();
		}
		
		_currentItem = item;
		
		Camera nguiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (nguiCamera != null)
		{
			UIWidget inputHandlerWidget = EB.Util.FindComponent<UIWidget>(item.gameObject);
			if (inputHandlerWidget != null)
			{
				if (FuseUIUtil.IsPartiallyClipping(nguiCamera, inputHandlerWidget, 0.5f) || !_scrollViewPanel.IsVisible(item.transform.position))
				{
					_centerOnChild.enabled = true;
					_centerOnChild.CenterOn(_currentItem.transform);
				}
			}
		}
	}

	/// <summary>
	/// Each call hides the panel at alpha 0 and adds a Transitions blocker. When SetData calls
	/// back, a one-second fade to full alpha starts, and the blocker is removed after 1000 ms. The
	/// blocker is added only when a panel exists, and only that case removes it.
	/// </summary>
	protected virtual void SetMOTDDisplay()
	{
		if (_currentItem != null)
		{
			if (_motdFullDisplay == null)
			{
				GameObject fullDisplayObject = NGUITools.AddChild(_fullDisplaySpawnPoint, _fullDisplayPrefab);
				_motdFullDisplay = Util.FindComponent<TransformersMOTDFullDisplay>(fullDisplayObject);
				if (_motdFullDisplay != null)
				{
					_motdFullDisplay.OnDragged += OnFullDisplayDragged;
				}
			}
			
			if (_motdFullDisplay != null)
			{
				UIPanel panel = EB.Util.FindComponent<UIPanel>(_motdFullDisplay.gameObject);
			    if (panel != null)
			    {
					BusyBlockerManager.Instance.AddBlocker(FuseBlockerFlag.Transitions, null);
					panel.alpha = 0f;
			    }
			
				_motdFullDisplay.SetData(_currentItem.AssignedData, SafeAction.Wrap(this, delegate()
				{
					if (panel != null)
					{
						TweenAlpha.Begin(panel.gameObject, 1f, 1f);
						EB.Coroutines.SetTimeout(SafeAction.Wrap(this, delegate()
						{
							BusyBlockerManager.Instance.RemoveBlocker(FuseBlockerFlag.Transitions);
						}), 1000);
					}
				}));

				// Assigned rather than added, so repeated calls replace the close handler.
				_motdFullDisplay.CloseClicked = SafeAction.Wrap(this, delegate() 
				    {
						FuseUtil.SafeInvoke(OnMOTDCloseClicked);
				    });
			    
				FuseUtil.SafeSetActive(_motdFullDisplay, true);
				SetUserNameActive(false);
			}
		}
	}

	/// <summary>
	/// Data moves between recycled views while scrolling, so the selection follows the view that
	/// holds the fully displayed entry; views are told apart by their slot-numbered names.
	/// </summary>
	protected override void UpdateSelectedStates(TransformersMOTDItem item)
	{
		if (_motdFullDisplay != null && _currentItem != null && item.AssignedData == _motdFullDisplay.GetData())
		{
			if (!string.Equals(_currentItem.name, item.name))
			{
				_currentItem.DeselectItem();
				_currentItem = item;
				_currentItem.SelectItem();
			}
		}
	}

	/// <summary>
	/// Unlike ShowItem, this does not call SelectItem; null is ignored.
	/// </summary>
	public void SetMOTDisplay(TransformersMOTDItem item)
	{
		if (item != null)
		{
			SetCurrentItem(item);
			SetMOTDDisplay();
		}
	}

	public void SetUserNameActive(bool active)
	{
		if (_userNameLabel != null)
		{
			FuseUtil.SafeSetActive(_userNameLabel, active);
		}
	}

	/// <summary>
	/// Leaves the full display object in place so SetMOTDDisplay can reuse it.
	/// </summary>
	public void Reset()
	{
		if (_currentItem != null)
		{
			_currentItem.DeselectItem();
			_currentItem = null;
		}

		if (_motdFullDisplay != null)
		{
			FuseUtil.SafeSetActive(_motdFullDisplay, false);
		}

		SetUserNameActive(true);
	}
}
