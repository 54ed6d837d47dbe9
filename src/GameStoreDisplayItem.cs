using EB.Sparx;
using UnityEngine;
using System;
using SOLTALIX.UI.DataBinding;

/// <summary>
/// Game store display item, shows one item in the store, event listener maps to click events for UX showing, buying etc..
/// </summary>
public class GameStoreDisplayItem : MonoBehaviour
{
	public EB.Sparx.GameStoreItem Item {get; private set;}

	private SimpleDataBinding _imageDataBinding;
	private EB.Action<EB.Sparx.GameStoreItem> _onClick;
	private UIEventListener _eventListener;

	/// <summary>
	/// Init the specified data and onClick callback.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="onClicked">On clicked.</param>
	/// <param name="quantity">Quantity.</param>
	/// <param name="maxQuantity">Max quantity.</param>
	public virtual void Init(EB.Sparx.GameStoreItem data, EB.Action<EB.Sparx.GameStoreItem> onClicked, int quantity = 0, int maxQuantity = 0)
	{
		// A null item leaves the previous item, binding and click handler in place.
		if(data == null)
		{
			EB.Debug.LogError("Invalid data in InventoryItem::Init()");
			return;
		}
		
		// Looked up again on every Init, so the image binding follows any changes to the
		// hierarchy.
		CacheReferences();
		Item = data;
		_imageDataBinding.SetData(Item);
		_onClick = onClicked;
			
		GameObject bgObj = EB.Util.GetObjectExactMatch(gameObject,"BG");

		_eventListener = UIEventListener.Get(bgObj);
		// Assigning rather than adding replaces any other click handler on the BG object, so
		// repeated Init calls do not stack handlers.
		_eventListener.onClick = OnClicked;
	}

	/// <summary>
	/// Gets a value indicating whether this instance is valid.
	/// </summary>
	/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
	public bool IsValid
	{
		get
		{
			return (Item != null) && (Item.IsValid);
		}
	}

	/// <summary>
	/// Caches the references.
	/// </summary>
	private void CacheReferences(){
		_imageDataBinding = EB.Util.FindComponentUnder<SimpleDataBinding>(gameObject, "Image");
	}
	
	/// <summary>
	/// Raises the clicked event.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClicked(GameObject obj)
	{
		if(_onClick != null)
		{
			_onClick(Item);
		}
	}
}
