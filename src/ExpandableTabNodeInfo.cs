using UnityEngine;

/// <summary>
/// One expandable tab of the node-info popup. Opening it hands it the node's data and the
/// popup's layout; the tab fills its hidden "Contents" from the data (InitData), and once it has
/// marked itself initialized its opening finishes: the contents show and the layout takes them in.
/// </summary>
public class ExpandableTabNodeInfo : MonoBehaviour
{
    protected NodeInfoPopup.NodeInfoData _data;
    protected EBGWidgetContainer _container;
    protected bool _initialized;

    private GameObject _contents;

    public void Open(NodeInfoPopup.NodeInfoData data, EBGWidgetContainer container)
    {
        _data = data;
        _container = container;
        _contents = EB.Util.GetObjectExactMatch(gameObject, "Contents");
        _contents.SetActive(false);
        InitData(_contents);
    }

    protected virtual void InitData(GameObject container)
    {
    }

    void Update()
    {
        if (_initialized && _contents != null && !_contents.activeSelf)
        {
            FinishAnimation();
        }
    }

    protected void FinishAnimation()
    {
        _contents.SetActive(true);
        _container.ForceFullUpdate();
    }
}
