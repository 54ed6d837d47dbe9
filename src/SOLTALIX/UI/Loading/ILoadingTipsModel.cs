/*
 * Loading tips model with Setup, Release, and GetNextTip returning one tip per call.
 */
using SOLTALIX.UI;
using SOLTALIX.UI.Loading;

namespace SOLTALIX.UI.Loading
{
    #region interface
    public interface ILoadingTipsModel
    {
        void Setup();
        void Release();
        string GetNextTip();
    }
    #endregion
}
