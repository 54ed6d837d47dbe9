/*
 * Tracks whether the cellular warning was shown, and shows it.
 */
using SOLTALIX;

namespace SOLTALIX.UI.FuseODRBlocker
{
    public interface ICellularWarningDataProvider
    {
        bool HasShownCellularWarning();
        void ShowCellularWarning();
    }
}
