/*
 * Holds the accounts to verify, the items selected in the window and the two button captions;
 * DialogResult starts as Cancel. UpdateVerificationDataSelection writes the selection back into
 * the Selected flag of each source item.
 */
using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.Models;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Rachunki do weryfikacji i rachunki zaznaczone w oknie; okno zamknięte bez wyboru to
    /// anulowanie.
    /// </summary>
    public class WhiteListAccountsVerificationViewModel
    {
        public IList<WhiteListAccountsVerificationData> Source { get; set; }

        public List<WhiteListAccountsVerificationData> SelectedItems { get; } = new List<WhiteListAccountsVerificationData>();

        public string ApplyButtonContent { get; set; }

        public string CancelButtonContent { get; set; }

        public MessageResult DialogResult { get; set; } = MessageResult.Cancel;

        public void UpdateVerificationDataSelection()
        {
            foreach (var data in Source)
            {
                // Contains uses the items' equality, so an item missing from SelectedItems gets
                // false.
                data.Selected = SelectedItems.Contains(data);
            }
        }
    }
}
