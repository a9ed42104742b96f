using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.Models;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Rachunki do weryfikacji (wersja rozszerzona) i rachunki zaznaczone w oknie; okno zamknięte
    /// bez wyboru to anulowanie.
    /// </summary>
    public class WhiteListAccountsVerification2ViewModel
    {
        public IList<WhiteListAccountsVerificationData2> Source { get; set; }

        public List<WhiteListAccountsVerificationData2> SelectedItems { get; } = new List<WhiteListAccountsVerificationData2>();

        public WhiteListAccountsVerificationParameter WhiteListAccountsVerificationParametr { get; set; }

        public MessageResult DialogResult { get; set; } = MessageResult.Cancel;

        public void UpdateVerificationDataSelection()
        {
            foreach (var data in Source)
            {
                data.Selected = SelectedItems.Contains(data);
            }
        }
    }
}
