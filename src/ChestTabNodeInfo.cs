/*
 * Caches a ChestStats widget found under the container, fills it with the chest data, and then
 * marks the tab initialized.
 */
using SPD.UI;

public class ChestTabNodeInfo : ExpandableTabNodeInfo
{
	private ChestStats _chestWidget;

	protected override void InitData(UnityEngine.GameObject container)
	{
		if (_chestWidget == null)
		{
			_chestWidget = EB.Util.FindComponent<ChestStats>(container);
		}
		NodeInfoPopup.NodeInfoData.ChestDataClass chestDataClass = _data.Data as NodeInfoPopup.NodeInfoData.ChestDataClass;
		// A missing widget, or data of another type, still marks the tab initialized.
		if (_chestWidget == null || chestDataClass == null)
		{
			_initialized = true;
			return;
		}
		_chestWidget.Init(chestDataClass.ChestData);
		_initialized = true;
	}
}
