/*
 * Builds a read-only preview panel from the transfer rows and header values, then passes it to the
 * shell navigator, the only state kept, to show in a titled window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Sage.PL.FK.Api.Interfaces.Models;
using Sage.PL.FK.Api.Interfaces.Providers;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Helpers
{
    /// <summary>
    /// Podgląd zestawienia przelewów: rachunek i bank zlecenia, data przelewu i przelewy.
    /// </summary>
    public class RepSummaryBankTransferHelper : IRepSummaryBankTransferHelper
    {
        private readonly IShellNavigator2 _shellNavigator;

        public RepSummaryBankTransferHelper(IShellNavigator2 shellNavigator)
        {
            _shellNavigator = shellNavigator;
        }

        public void PreviewReport(IList<WhiteListAccountsVerificationData2> dataIncome, string bankAccount, string bankName, DateTime transferDate)
        {
            // Header labels are joined to the values as given, with the date formatted as
            // yyyy-MM-dd; by default the grid builds its columns from the properties of the rows.
            var report = new StackPanel
            {
                Children =
                {
                    new TextBlock { Text = "Rachunek: " + bankAccount },
                    new TextBlock { Text = "Bank: " + bankName },
                    new TextBlock { Text = "Data przelewu: " + transferDate.ToString("yyyy-MM-dd") },
                    new DataGrid { IsReadOnly = true, ItemsSource = dataIncome },
                },
            };
            // The window title is fixed, whatever data is shown.
            _shellNavigator.ShowWindow(report, new OpenViewParams { Title = "Zestawienie przelewów" });
        }
    }
}
