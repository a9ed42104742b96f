/*
 * Declares the service of the JPK marker window. It assigns markers to account tree rows and runs
 * checks that show messages before KR markers are assigned, deleted or copied into branches. It
 * also opens dialogs for the parameters, the JPK_KR_PD settings, an account's markers and its
 * note.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IAccountsMarkersViewUIService
    {
        /// <summary>
        /// Takes the KR, KR2 and PD triple with the balance and profit-and-loss arrangement ids.
        /// The returned tuples have the same element types as those
        /// ITreeListView.UpdateAndRefreshNodes takes, so they can be handed to the view.
        /// </summary>
        List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> AssignMarkersToAccounts(
            IEnumerable<AccountsMarkersTreeRow> treeRows,
            int balanceArrangementId,
            int profitAndLossArrangementId,
            (string KR, string KR2, string PD) markers,
            bool recursiveOperation);

        PopupServiceResult ShowAccountsMarkersParameters(AccountsMarkersParameters accountsMarkersParameters);

        (bool Result, string MarkerKR1, string MarkerKR2, string MarkerPD) ShowAccountJpkMarkersDialog(bool taxMarkers, AccountsArgs accountArgs);

        PopupServiceResult ShowJPK_KR_PD_Settings();

        (bool Result, string MarkerNoteDescription, bool IsImportantNote) ShowAccountMarkerNoteDialog(short yearId, string account, int accountId, string accountDescription);

        /// <summary>
        /// Unlike the extended-markers service's check of the same name, this one also takes the
        /// JPK markers type.
        /// </summary>
        bool CheckCanAssignMarkersToAccountsAndShowMessages(IList<AccountMarkersAvailabilityArgs> accountsToCheck, JpkMarkersType jpkType);

        bool CheckCanDeleteKRMarkersAndShowMessages(IEnumerable<TreeListNode> selectedNodes);

        ValidationResult CanCopyKRMarkersToAccountsInBranches(IList<AccountsMarkersTreeRow> accountsToCopy);
    }
}
