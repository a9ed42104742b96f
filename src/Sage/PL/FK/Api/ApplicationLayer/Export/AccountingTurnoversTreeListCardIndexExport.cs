using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.ViewLayer.Views;

namespace Sage.PL.FK.Api.ApplicationLayer.Export
{
    /// <summary>
    /// Eksport drzewa obrotów na kontach: wiersze widoczne w drzewie.
    /// </summary>
    public class AccountingTurnoversTreeListCardIndexExport : ITreeListCardIndexExport<AccountingTurnoversTreeCardIndexView, Sage.PL.FK.Api.Interfaces.Metadata.DTO.AccountingTurnoverParameters>
    {
        /// <summary>
        /// Saves the rows shown in the tree to an xlsx file the user names.
        /// </summary>
        public void ExportToExcel(AccountingTurnoversTreeCardIndexView view, Sage.PL.FK.Api.Interfaces.Metadata.DTO.AccountingTurnoverParameters parameters)
        {
            view.GetTreeListControl().View.ExportToXlsxFile("Obroty_na_kontach");
        }

        /// <summary>
        /// Opens the rows shown in the tree as a pdf printout.
        /// </summary>
        public void ExportToPDF(AccountingTurnoversTreeCardIndexView view, Sage.PL.FK.Api.Interfaces.Metadata.DTO.AccountingTurnoverParameters parameters)
        {
            view.GetTreeListControl().View.ShowPdf(false, "Obroty na kontach");
        }
    }
}
