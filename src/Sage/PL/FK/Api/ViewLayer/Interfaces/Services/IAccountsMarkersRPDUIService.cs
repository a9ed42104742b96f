/*
 * Declares the RPD row service: reading rows with amounts, recalculating the amounts of a given
 * list, and saving rows. It also declares dialogs for a field's note and for whether the
 * calculation includes the buffer.
 */
using System.Collections.Generic;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IAccountsMarkersRPDUIService
    {
        IEnumerable<AccountsMarkersRPDRow> GetRPDWithAmountsRows();

        (bool result, string note, bool isImportantNote) ShowRPDNoteDialog(short yearId, string fieldSymbol, string fieldDescription);

        void CalculateRPDAmounts(IList<AccountsMarkersRPDRow> rowsList);

        void SaveRPDData(List<AccountsMarkersRPDRow> dtos);

        (bool result, bool defaultIncludeBuffer) ShowRPDCalculationParameters(bool defaultIncludeBuffer);
    }
}
