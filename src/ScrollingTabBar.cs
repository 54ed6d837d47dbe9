using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar of tabs. Its tab container makes the tabs in its grid, each named by its id; a touched tab
/// becomes the selected one and its id goes to OnTabClicked.
/// </summary>
public class ScrollingTabBar : MonoBehaviour
{
    [System.Serializable]
    public class TabContainer
    {
        public UIGrid grid;
        public EB.Action<string> OnTabClicked;

        private readonly List<SOLTALIX.UI.TabInfo> _tabs = new List<SOLTALIX.UI.TabInfo>();

        /// <summary>
        /// Unless the tabs are kept, the old ones are removed; then onInitComplete is called.
        /// </summary>
        public void Init(bool keepTabs, EB.Action onInitComplete)
        {
            if (!keepTabs)
            {
                foreach (SOLTALIX.UI.TabInfo tab in _tabs)
                {
                    tab.gameObject.SetActive(false);
                    Object.Destroy(tab.gameObject);
                }
                _tabs.Clear();
            }
            onInitComplete.SafeInvoke();
        }

        public SOLTALIX.UI.TabInfo AddNewTab(string id, GameObject prefab)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
            go.name = id;
            SOLTALIX.UI.TabInfo tab = go.GetComponent<SOLTALIX.UI.TabInfo>();
            _tabs.Add(tab);
            TformUIUtil.SetButtonOnClickEvent(go, touched =>
            {
                SetSelectedTab(id, touched);
                FuseUtil.SafeInvoke(OnTabClicked, id);
            });
            grid.Reposition();
            return tab;
        }

        /// <summary>
        /// The tab with the id shows as selected, the others not; source is who asks.
        /// </summary>
        public void SetSelectedTab(string id, GameObject source)
        {
            foreach (SOLTALIX.UI.TabInfo tab in _tabs)
            {
                tab.SetSelected(tab.name == id);
            }
        }
    }

    public TabContainer tabContainer;
}
