/*
 * Drives the accounting records parameters window. ShowAccountingRecordsParameters logs a capped
 * telemetry view and asks the module to open the window. Hide and Restore find windows by Name and
 * change their state through the WPF dispatcher. ChooseAccountsFromPlan minimizes the window, lets
 * the user pick accounts from the plan and drops entries containing "x". It joins the rest with ";
 * " under the Account XPath and hands that change to the caller's callback on the UI thread.
 * Cancelling the picker restores the window.
 */
using Services = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using CommonServices = Sage.PL.Common.Interfaces;
using ViewLayerServices = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using System.Threading.Tasks;
using System.Windows.Threading;
using System;

namespace Sage.PL.FK.Api.Module.UIServices
{
    internal class AccountingRecordsViewUIService : Services.IAccountingRecordsViewUIService
    {
        /// <summary>
        /// Key of the Account value in the changed dictionary passed back through OperationResult.
        /// </summary>
        private readonly static string XPath_AccountingRecordParameters_Account =
            "AccountingRecordParameters".JoinWithRoot("Account");

        private readonly CommonServices.IServiceFactory serviceFactory;
        private readonly ViewLayerServices.IFkNavigator fkNavigator;
        private readonly CommonServices.ITelemetryLimitedService telemetryLimitedService;

        public AccountingRecordsViewUIService(
            CommonServices.IServiceFactory serviceFactory,
            ViewLayerServices.IFkNavigator fkNavigator,
            CommonServices.ITelemetryLimitedService telemetryLimitedService)
        {
            this.serviceFactory = serviceFactory;
            this.fkNavigator = fkNavigator;
            this.telemetryLimitedService = telemetryLimitedService;
        }

        /// <summary>
        /// Pokazuje okno parametrów dla Zapisy na kontach.
        /// </summary>
        public void ShowAccountingRecordsParameters(Sage.PL.App.Interfaces.IUniqueElement uniqueElement)
        {
            var properties = new Dictionary<string, string>();
            properties.Add("Source", "Link");
            // Sent before the window opens, with a limit of 100 and a Source of Link.
            telemetryLimitedService.TrackLimitedQuantityPageView("Zapisy na kontach - Parametry - Otwarcie", 100, properties);

            serviceFactory.Resolve<FKApiModule>().ShowParametersAccountingRecords(uniqueElement);
        }

        /// <summary>
        /// Ukrywa okno parametrów dla Zapisy na kontach.
        /// </summary>
        public void HideAccountingParametersWindow()
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so this can be
            // called from any thread and the windows change later. A window that is not open is
            // skipped.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingRecordParameters");
                if (window != null)
                {
                    window.WindowState = WindowState.Minimized;
                }
                // Hiding the records window also returns the turnovers parameters window to
                // Normal.
                window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingTurnoverParameters");
                if (window != null)
                {
                    window.WindowState = WindowState.Normal;
                }
            }));
        }

        /// <summary>
        /// Przywraca ukryte okno parametrów dla Zapisy na kontach.
        /// </summary>
        public void RestoreAccountingParametersWindow()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingRecordParameters");
                if (window != null)
                {
                    window.WindowState = WindowState.Normal;
                }
            }));
        }

        public void ChooseAccountsFromPlan(Common.Metadata.API.DTO.ExecuteOperationArgs operationArgs, object useLinkAction)
        {
            HideAccountingParametersWindow();
            // When useLinkAction is not an Action<OperationResult>, the window is still minimized
            // but no picker opens.
            if (useLinkAction is Action<OperationResult> resultAction)
            {
                fkNavigator.ChooseAccountsFromPlan(this, (id, list) =>
                {
                    Task.Run(() =>
                    {
                        var nonTaxAccounts = new BusinessLayer.Entities.NonTaxAccountsSettings();
                        nonTaxAccounts.Accounts = new List<BusinessLayer.Entities.NonTaxAccountDTO>();
                        // Reassigns the captured list, so the continuation joins the filtered one.
                        // Example: ["100", "20x", "201"] becomes ["100", "201"].
                        list = list.Where(x => !x.Contains("x")).ToList();
                        nonTaxAccounts.Accounts.AddRange(list.Select(x => new BusinessLayer.Entities.NonTaxAccountDTO { Account = x }));
                    }).ContinueWith(x =>
                    {
                        var changed = new Dictionary<string, object>();
                        // Example: ["100", "201"] gives "100; 201", and an empty list gives an
                        // empty string.
                        string accountFormat = string.Join("; ", list);
                        if (accountFormat != null)
                        {
                            changed.Add(XPath_AccountingRecordParameters_Account, accountFormat);
                            // Invoke blocks this continuation until the caller's callback has
                            // returned.
                            Application.Current.Dispatcher.Invoke(() =>
                                resultAction(new OperationResult(operationArgs, changed))
                            );
                        }
                    });
                }, () =>
                {
                    // Restore runs here, from the picker's cancel callback.
                    RestoreAccountingParametersWindow();
                });
            }
        }
    }
}
