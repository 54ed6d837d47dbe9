/*
 * Shows a model's message list as an endless horizontal carousel built from five recycled item
 * views. Init creates the views, subscribes to the model and fills them. Each frame, Update
 * watches the scroll offset; once it passes the outer item, the code shifts _viewIndex by one,
 * wraps the scroll view back by whole item widths and reassigns data so that slot i from the left
 * shows model entry (_viewIndex + i) modulo the count. A repeating timer drives auto-scroll
 * through the same shift-and-swap steps, and item clicks are passed on through OnMOTDClicked.
 * Subclasses hook in through HandleMOTDClick, UpdateSelectedStates and MOTDItemSortByPos.
 */
using EB;
using EB.Sparx;
using SOLTALIX.UI.MOTD;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MOTDWidget : MonoBehaviour
{
	/// <summary>
	/// Number of item views; range and the modulo mapping in AssignData both depend on it.
	/// </summary>
	private const int ItemListCount = 5;

	[System.NonSerialized]
	public MOTDModel Model;
	[System.NonSerialized]
	public GameObject ItemPrefab;
	/// <summary>
	/// Raised on an item click with that item's ready callback, which may be null.
	/// </summary>
	public Action<Action> OnMOTDClicked;
	public Action OnMOTDCloseClicked;

	protected List<TransformersMOTDItem>	_motdItems;
	protected GameObject 					_container;
	protected UIScrollView 					_scrollView;
	protected UIPanel						_scrollViewPanel;
	protected UICenterOnChild 				_centerOnChild;
	protected SOLTALIX.UI.RepeatingTimer			_autoScrollTimer;

	/// <summary>
	/// Model index shown by the leftmost slot; it may go negative or past the count, and AssignData
	/// wraps it.
	/// </summary>
	private int 							_viewIndex;
	/// <summary>
	/// Width of one item, taken from its InputHandler widget; stays 1 until CreateScrollViewItems
	/// measures it.
	/// </summary>
	private float 							_itemWidth = 1f;
	/// <summary>
	/// Half the span between the first and last item centres: with width 200, 200 * 4 / 2 = 400, so
	/// items sit from -400 to 400.
	/// </summary>
	private float 							range { get { return (_itemWidth * (float)(ItemListCount - 1) / 2.0f); } }
	private bool 							_listeningToModel = false;

	private bool							_preventScroll = false;

	public int ModelItemCount
	{
		get
		{
			int count = 0;
			
			if (Model != null && Model.Items != null)
			{
				count = Model.Items.Count;
			}

			return count;
		}
	}


	/// <summary>
	/// Needs the references that CacheReferences sets in Awake. The item views must exist before
	/// AssignData fills them, and the guard in TryListenToModel keeps the handler from being added
	/// twice.
	/// </summary>
	public virtual void Init(MOTDModel model, GameObject itemPrefab)
	{
		ItemPrefab = itemPrefab;
		Model = model;

		CreateScrollViewItems();
		TryListenToModel(true);
		OnModelDataUpdated();
	}

	void Awake()
	{
		CacheReferences();
	}

	/// <summary>
	/// A missing child only logs an error and leaves its field null; the drag handlers are wired
	/// only when both the scroll view and its centring component exist.
	/// </summary>
	void CacheReferences()
	{
		_container = Util.GetObjectExactMatch(gameObject, "Container");
		if (_container == null)
		{
			EB.Debug.LogError("Missing container on '{0}' @ '{1}'", GetType().Name, UIUtils.GetFullName(gameObject));
		}
		
		_scrollView = EB.Util.FindComponentUnder<UIScrollView>(gameObject, "ScrollView");
		if (_scrollView == null)
		{
			EB.Debug.LogError("Missing scrollView on '{0}' @ '{1}'", GetType().Name, UIUtils.GetFullName(gameObject));
		}

		_scrollViewPanel = EB.Util.FindComponentUnder<UIPanel>(gameObject, "ScrollView");
		if (_scrollViewPanel == null)
		{
			EB.Debug.LogError("Missing scrollView Panel on '{0}' @ '{1}'", GetType().Name, UIUtils.GetFullName(gameObject));
		}

		_centerOnChild = EB.Util.FindComponentUnder<UICenterOnChild>(gameObject, "ScrollView");
		if (_centerOnChild == null)
		{
			EB.Debug.LogError("Missing scrollView CenterOnChild on '{0}' @ '{1}'", GetType().Name, UIUtils.GetFullName(gameObject));
		}
		else
		{
			// Centring is off while dragging so it does not pull against the drag; when motion
			// stops, the view snaps to whichever item is nearest the view centre.
			if (_scrollView != null)
			{
				_scrollView.onDragStarted += () =>
				{
					_centerOnChild.enabled = false;
				};

				_scrollView.onStoppedMoving += () =>
				{
					_centerOnChild.enabled = true;
					_centerOnChild.CenterOn(GetItemCenteredInView().transform);
				};
			}
		}

		_autoScrollTimer = EB.Util.FindComponent<SOLTALIX.UI.RepeatingTimer>(gameObject);
		if (_autoScrollTimer != null)
		{
			// Each timer firing attempts one auto-scroll step.
			_autoScrollTimer.FireTimer += DoAutoScroll;
		}
		else
		{
			EB.Debug.LogError("Missing RepeatingTimer on '{0}' @ '{1}'", GetType().Name, UIUtils.GetFullName(gameObject));
		}
	}

	protected void OnModelDataUpdated()
	{
		AssignData();
	}

	protected void Update()
    {
		CheckScrollViewBounds();
	}

	/// <summary>
	/// Tracks the subscription so that repeated calls with the same value neither subscribe twice
	/// nor remove a handler that was never added.
	/// </summary>
	void TryListenToModel(bool listen)
	{
		if (Model == null)
		{
			return;
		}

		if (_listeningToModel == listen)
		{
			return;
		}
		
		if (listen)
		{
			Model.OnDataUpdated += OnModelDataUpdated;
			_listeningToModel = true;
		}
		else
		{
			Model.OnDataUpdated -= OnModelDataUpdated;
			_listeningToModel = false;
		}
	}

	/// <summary>
	/// Runs every frame and moves _viewIndex by at most one per frame. The 0.5 margin stops small
	/// overshoots from triggering: with range 400, x must go above 400.5 or below -400.5. A
	/// positive x means the content moved right, so earlier entries come into view and the index
	/// drops.
	/// </summary>
	private void CheckScrollViewBounds()
	{
		Vector3 pos = _scrollView.transform.localPosition;
		float x = pos.x;
		int initialIndex = _viewIndex;
		float epsilon = 0.5f;
		float checkRange = range + epsilon;
		if (x > checkRange)
		{
			_viewIndex--;
		}
		else if (x < -checkRange)
		{
			_viewIndex++;
		}

		if (_viewIndex  != initialIndex)
		{
			ReallocateMOTDItems();
		}
	}

	/// <summary>
	/// Jumps the scroll position back by whole items without changing what is visible on screen.
	/// </summary>
	private void ReallocateMOTDItems()
	{
		TransformersMOTDItem centeredItem = GetItemCenteredInView();

		Vector3 pos = _scrollView.transform.localPosition;
        float x = pos.x;
        float rest = x;
        float _range = this.range;
        // Wraps x into [-range, range]: with width 200 and range 400, x = 401 becomes 201.
        while (rest > _range)
        {
        	rest -= _itemWidth;
        }
        while (rest < -_range)
        {
        	rest += _itemWidth;
        }
        pos.x = rest;

        _scrollView.transform.localPosition = pos;
        // The negated offset keeps the clipped area fixed on screen while the transform moves.
        Vector2 clipOffset = _scrollViewPanel.clipOffset;
        clipOffset.x = -rest;
        _scrollViewPanel.clipOffset = clipOffset;

        TransformersMOTDItem newCenteredItem = GetItemCenteredInView();

        // Swapping puts the view that was centred before the jump back under the view centre.
        if (centeredItem != null && newCenteredItem != null)
        {
        	SwapItemPositions(centeredItem.transform, newCenteredItem.transform);
    	}

		AssignData();
	}

	/// <summary>
	/// Places each copy at the running sum of the measured widths, then shifts all of them by
	/// -range to centre the row on zero: with width 200, positions 0..800 become -400..400.
	/// </summary>
	private void CreateScrollViewItems()
	{
		_motdItems = new List<TransformersMOTDItem>(ItemListCount);

        float pos = 0;
        for (int i = 0; i < ItemListCount; i++)
        {
        	GameObject itemCopy = CreateScrollViewItem(ItemPrefab, i, _scrollView.transform);
        	if (itemCopy == null)
        	{
        		// A null copy is skipped and does not advance the position.
        		continue;
        	}

        	Vector3 itemPos = itemCopy.transform.localPosition;
	        itemPos.x = pos;
	        itemCopy.transform.localPosition = itemPos;

	        UIWidget inputHandlerWidget = Util.FindComponentUnder<UIWidget>(itemCopy, "InputHandler");
        	if (inputHandlerWidget != null)
        	{
		        _itemWidth = inputHandlerWidget.width;
		        pos += _itemWidth;
			}

			TransformersMOTDItem motd = Util.FindComponent<TransformersMOTDItem>(itemCopy);
			if (motd != null)
			{
				motd.OnClick += this.HandleMOTDClick;
				_motdItems.Add(motd);
			}
        }

        float rangeAdjust = -range;
        for (int i = 0; i < ItemListCount; i++)
        {
	        Vector3 position = _motdItems[i].transform.localPosition;
	        position.x += rangeAdjust;
	        _motdItems[i].transform.localPosition = position;
        }
	}

	/// <summary>
	/// The slot number in the name gives each copy a distinct name; scale is reset after
	/// reparenting.
	/// </summary>
	private GameObject CreateScrollViewItem(GameObject original, int i, Transform attachTransform)
	{
		GameObject copy = GameObject.Instantiate(original);
		copy.name = original.name + "_" + i;
		Transform copyTransform = copy.transform;
		copyTransform.parent = attachTransform;
		copyTransform.localScale = Vector3.one;
		copyTransform.localPosition = original.transform.localPosition;
		return copy;
	}

	protected virtual void HandleMOTDClick(TransformersMOTDItem item, MOTDTemplate data, Action onReadyCallback = null)
	{
		if (OnMOTDClicked != null)
		{
			OnMOTDClicked(onReadyCallback);
		}

		if (_autoScrollTimer != null)
		{
			_autoScrollTimer.ResetTimer();
		}
	}

	/// <summary>
	/// Sorts by ascending x, so list order is left to right; AssignData relies on this to map slot
	/// i to a model index.
	/// </summary>
	protected virtual int MOTDItemSortByPos(TransformersMOTDItem item1, TransformersMOTDItem item2)
	{
		float val1 = item1.transform.localPosition.x;
		float val2 = item2.transform.localPosition.x;
		if (val1 < val2) return -1;
		if (val1 > val2) return 1;
		return 0;
	}

	private void AssignData()
	{
		if (Model == null)
		{
			return;
		}

		if (Model.Items == null)
		{
			return;
		}

		if (ModelItemCount < 1)
		{
			_container.SetActive(false);
			return;
		}

		// With a single entry, every slot shows it and dragging is turned off.
		_scrollView.enabled = (ModelItemCount > 1);
		_container.SetActive(true);

		_motdItems.Sort(MOTDItemSortByPos);

        int numModels = Model.Items.Count;
        for (int i = 0; i < _motdItems.Count; ++i)
        {
        	// C# % keeps the sign of the left operand, so a negative result is raised: with 3
        	// entries and _viewIndex -1, slot 0 gets -1 % 3 = -1, then 2.
        	int index = (_viewIndex + i) % numModels;
        	if (index < 0) index += numModels;

        	if (index >= 0 && index < numModels)
        	{
	        	TransformersMOTDItem item = _motdItems[i];
				MOTDTemplate data = Model.Items[index];

				// SetData runs only when a slot's entry changes, so a swapped view that keeps its
				// entry is not refreshed.
				if (item.AssignedData != data)
				{
					item.SetData(data);
				}

				UpdateSelectedStates(item);
			}
			else
			{
				EB.Debug.LogError("Bad index: " + i + " -> " + index);
			}
        }
	}

    /// <summary>
    /// Picks the item whose x is closest to the negated panel position, taking the earlier one in
    /// list order on a tie; returns null before any items exist.
    /// </summary>
    private TransformersMOTDItem GetItemCenteredInView()
	{
		if (_motdItems == null || _motdItems.Count < 1)
		{
		    return null;
		}

		float viewX = -_scrollViewPanel.transform.localPosition.x;
		TransformersMOTDItem centeredItem = _motdItems[0];
		float smallestDiff = Mathf.Abs(viewX - centeredItem.transform.localPosition.x);

		for (int i = 1; i < _motdItems.Count; ++i)
		{
			TransformersMOTDItem item = _motdItems[i];
			float x = item.transform.localPosition.x;
			float diff = Mathf.Abs(viewX - x);
			if (diff < smallestDiff)
			{
				centeredItem = item;
				smallestDiff = diff;
			}
		}
		return centeredItem;
	}
	
	/// <summary>
	/// One auto-scroll step. Say the items from left to right are A to E, A shows entry v and C is
	/// centred. Moving the content right by one width puts B under the centre. Swapping B and C
	/// puts C back there, and the sort becomes A, C, B, D, E. With index v+1, C keeps entry v+2 and
	/// B takes v+3, ready for the animated move to B.
	/// </summary>
	private void ForceDataUpdateForAutoScroll()
	{
		//Item at the center so far
		_viewIndex++;
		TransformersMOTDItem currentCenter = GetItemCenteredInView();
		Vector3 pos = _scrollView.transform.localPosition;
		float x = pos.x + _itemWidth;
		pos.x = x;
		_scrollView.transform.localPosition = pos;
		Vector2 clipOffset = _scrollViewPanel.clipOffset;
		clipOffset.x = -x;
		_scrollViewPanel.clipOffset = clipOffset;

		//Item at the center new
    	TransformersMOTDItem newCenter = GetItemCenteredInView();

    	// If the centred item did not change, nothing is swapped or reassigned.
    	if (newCenter != currentCenter)
    	{
			SwapItemPositions(currentCenter.transform, newCenter.transform);
			AssignData();
		}
	}

	/// <summary>
	/// item2's sibling index is read before item1 moves into that slot.
	/// </summary>
	private void SwapItemPositions(Transform item1, Transform item2)
	{
		Vector3 pos = item1.localPosition;
    	item1.localPosition = item2.localPosition;	
    	item2.localPosition = pos;

    	int newCenterIndex = item2.GetSiblingIndex();
		item1.SetSiblingIndex(newCenterIndex);
	}

	/// <summary>
	/// Auto-scroll pauses while any item is selected or after SetPreventScroll(true).
	/// </summary>
	private bool IsAnyMOTDItemPreventingAutoScroll()
	{
		if (_motdItems != null)
		{
			for (int i = 0; i < _motdItems.Count; ++i)
			{
				TransformersMOTDItem item = _motdItems[i];
				if (item.IsSelected)
				{
					return true;
				}
			}
		}

		return _preventScroll;
	}
	
	/// <summary>
	/// Returns the nearest item to the right of the centred one, or null if there is none.
	/// </summary>
	private TransformersMOTDItem GetNextMOTDItem()
	{
		TransformersMOTDItem nextMOTD = null;
		TransformersMOTDItem centerMOTD = GetItemCenteredInView();
		if (centerMOTD != null)
		{
			float centerX = centerMOTD.transform.localPosition.x;
			for (int i = 0; i < _motdItems.Count; ++i)
			{
				TransformersMOTDItem item = _motdItems[i];
				float itemX = item.transform.localPosition.x;
				if (itemX > centerX) // Is Greater Than Center?
				{
					// Keeps the nearest item to the right of the centre: only a closer one
					// replaces it.
					if (nextMOTD == null || itemX < nextMOTD.transform.localPosition.x)
					{
						nextMOTD = item;
					}
				}
			}
		}

		return nextMOTD;
	}

	/// <summary>
	/// Skips when there are fewer than two entries, while auto-scroll is paused, or during a drag;
	/// otherwise it takes one shift-and-swap step and animates centring onto the next item to the
	/// right.
	/// </summary>
	private void DoAutoScroll()
	{
		if (ModelItemCount < 2)
		{
			return;
		}
		
		if (!IsAnyMOTDItemPreventingAutoScroll())
		{
			if (_scrollView != null && !_scrollView.isDragging)
			{
				ForceDataUpdateForAutoScroll();
				
				TransformersMOTDItem nextCentered = GetNextMOTDItem();
				if (nextCentered != null)
				{
					_centerOnChild.enabled = true;
					_centerOnChild.CenterOn(nextCentered.transform);
				}
			}
		}
	}

	/// <summary>
	/// Called for each slot after data assignment; does nothing here.
	/// </summary>
	protected virtual void UpdateSelectedStates(TransformersMOTDItem item)
	{
	}

	public void SetPreventScroll(bool preventScroll)
	{
		_preventScroll = preventScroll;
	}
}
