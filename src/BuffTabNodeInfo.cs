/*
 * Finds and caches a BuffsView under the container, then hands it the tile and buff data;
 * initialization completes later, inside the view's callback.
 */
using EB;
using SPD.UI;

public class BuffTabNodeInfo : ExpandableTabNodeInfo
{
	private BuffsView _buffView;

	protected override void InitData(UnityEngine.GameObject container)
	{
		NodeInfoPopup.NodeInfoData.BuffDataClass data = _data.GetData<NodeInfoPopup.NodeInfoData.BuffDataClass>();
		if (_buffView == null)
		{
			_buffView = EB.Util.FindComponent<BuffsView>(container);
		}
		if (_buffView == null)
		{
			// Without a view, _initialized stays false.
			return;
		}
		_buffView.Init(_data.Data.Tile, data.GetNodeControllerForTile, data.DisplayType, SafeAction.Wrap(this, delegate
		{
			_container.ForceFullUpdate(true);
			_initialized = true;
		}));
	}
}
