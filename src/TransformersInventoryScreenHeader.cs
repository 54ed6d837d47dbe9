using System;
using UnityEngine;

public class TransformersInventoryScreenHeader : CtaHeader
{
	/// <summary>
	/// Config data for the header. Can be sent to the header to set up.
	/// </summary>
	public class TransformersInventoryHeaderConfig : CtaHeader.CTAHeaderConfig
	{
		/// <summary>
		/// The string to set the category label to.
		/// </summary>
		public string CategoryLabelString;
		
		/// <summary>
		/// The string to set the zetanium quantity label to.
		/// </summary>
		public string QuantityLabelString;
		
		/// <summary>
		/// The string to use as a info tool tip. If empty the button will be deactivated.
		/// </summary>
		public string InfoToolTipString;
	}

	//	Shared component instances
	[SerializeField]
	private SharedComponentInstance _infoButtonSCI;

	//	Labels
	private	UILabel	_categoryLabel;
	private	UILabel	_quantityLabel;

	//	Buttons
	private BasicInputHandler	_infoButton;
	
	[SerializeField]
	private Vector2 _infoOffset = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();

		//	Labels
		_categoryLabel = EB.Util.FindComponent<UILabel>(gameObject, "categoryLabel");
		_quantityLabel = EB.Util.FindComponent<UILabel>(gameObject, "quantityLabel");

		//	Find the buttons
		GameUtil.InitializeSharedComponent( this, _infoButtonSCI, EB.SafeAction.Wrap( this, () => { _infoButton = EB.Util.FindComponent<BasicInputHandler>( _infoButtonSCI.instance ); } ) );
	}
	
	/// <summary>
	/// Updates the header.
	/// </summary>
	/// <param name="config">Config.</param>
	public void UpdateHeader( TransformersInventoryHeaderConfig config )
	{
		//	Update the labels
		if( _categoryLabel != null )
		{
			_categoryLabel.text = config.CategoryLabelString;
		}

		// A null or empty quantity string hides the label instead of showing it blank.
		if( !string.IsNullOrEmpty( config.QuantityLabelString ) )
		{
			if( _quantityLabel != null )
			{
				_quantityLabel.text = config.QuantityLabelString;
				FuseUtil.SafeSetActive( _quantityLabel, true );
			}
		}
		else
		{
			// This runs even when the label was not found, so it relies on SafeSetActive accepting
			// a null component.
			FuseUtil.SafeSetActive( _quantityLabel, false );
		}
		
		//	Setup the info button
		if( !string.IsNullOrEmpty( config.InfoToolTipString ) )
		{
			//	Update the action that gets performed on click
			if( _infoButton != null )
			{
				Action< string, GameObject > clickedInfoCall = OnInfoClicked;	// Store the wrapped method so that we don't leak memory with the instance and clickedInfoCall.
				// The button is set up through the shared component callback again so the handler
				// is attached only once the shared instance exists.
				GameUtil.InitializeSharedComponent( this, _infoButtonSCI, EB.SafeAction.Wrap( this, () => 
				{ 
					// The tooltip text is bound into the click handler now, so a later
					// UpdateHeader with new text replaces the handler rather than adding a second
					// one.
					_infoButton.SetOnClickEvent( GameUtil.ApplyPartial<string, GameObject>( this, clickedInfoCall, config.InfoToolTipString ) );
					FuseUtil.SafeSetActive( _infoButton, true );
				} ) );
			}
		}
		else
		{
			// Checked before the button lookup in Init has run, _infoButton may still be null
			// here; SafeSetActive is used so an empty tooltip never needs the button to exist.
			FuseUtil.SafeSetActive( _infoButton, false );
		}
		
		// The base header is updated last, after this class's labels and button are set from the
		// same config.
		base.UpdateHeader( config );
	}

	/// <summary>
	/// Called when the info button is clicked.
	/// </summary>
	private void OnInfoClicked( string message, GameObject source )
	{
		// The tooltip is placed below the info button, at its screen point plus _infoOffset.
		ToolTip.Show(new ToolTip.Parameters()
		{
			messageText = message,
			screenPoint = FuseUIUtil.GetScreenPoint(source.transform, true),
			alignment = ToolTip.Alignment.Bottom,
			offset = _infoOffset,
			windowFlipped = TformUIUtil.IsWindowFlipped(gameObject)
		});
	}
}
