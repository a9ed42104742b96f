using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Views;

namespace Sage.PL.FK.Api.ApplicationLayer.Export
{
    /// <summary>
    /// Eksport drzewa kont ze znacznikami JPK_KR_PD: wiersze widoczne w drzewie.
    /// </summary>
    public class JpkMarkersTreeListCardIndexExport : ITreeListCardIndexExport<AccountsMarkersTreeCardIndexView, AccountsMarkersParameters>
    {
        private const string Title = "Znaczniki JPK_KR_PD";

        /// <summary>
        /// Saves the rows shown in the tree to an xlsx file the user names.
        /// </summary>
        public void ExportToExcel(AccountsMarkersTreeCardIndexView view, AccountsMarkersParameters parameters)
        {
            view.GetTreeListControl().View.ExportToXlsxFile("Znaczniki_JPK_KR_PD");
        }

        /// <summary>
        /// Opens the rows shown in the tree as a pdf printout, noting when only the accounts with
        /// markers are shown.
        /// </summary>
        public void ExportToPDF(AccountsMarkersTreeCardIndexView view, AccountsMarkersParameters parameters)
        {
            var onlyAssigned = parameters?.ShowOnlyAssignedPositions?.Value == true;
            view.GetTreeListControl().View.ShowPdf(false, onlyAssigned ? new[] { Title, "Tylko konta ze znacznikami" } : new[] { Title });
        }
    }
}
