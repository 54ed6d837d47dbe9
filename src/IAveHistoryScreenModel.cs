/*
 * AvE history screen model: Init with the controller, a window-enter hook, a results callback
 * taking an error string, and sorting.
 */
using System.Collections.Generic;
using System.Collections;
using Quests;

public interface IAveHistoryScreenModel
{
    string GetPresentationPrefabPath();

    //  Initialize
    void Init(AveHistoryScreen controller);
    void OnWindowEnter();
    void ResultCallBack(string error, List<AveResult> results);
    IList SetSorting(BCGHelper.SortFilterParams sortFilterParams);
}
