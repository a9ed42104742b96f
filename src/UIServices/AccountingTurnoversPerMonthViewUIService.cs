/*
 * Drives the monthly turnovers parameters window. Opening the window logs a capped telemetry view
 * and asks the module to show it. Hide and Restore change only that window's state, found by Name,
 * through the WPF dispatcher. ChooseAccountsFromPlan minimizes the window and lets the user pick
 * one account from the plan. It passes that account to the caller's callback under the Account
 * XPath on the UI thread, then restores the window; the window is also restored after an empty
 * pick or a cancel.
 */
using System.Linq;
using Services = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using CommonServices = Sage.PL.Common.Interfaces;

using ViewLayerServices = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using System.Windows;
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;

namespace Sage.PL.FK.Api.Module.UIServices
{
    internal class AccountingTurnoversPerMonthViewUIService : Services.IAccountingTurnoversPerMonthViewUIService
    {
        /// <summary>
        /// Key of the Account value in the changed dictionary passed back through OperationResult.
        /// </summary>
        private readonly static string XPath_AccountingTurnoverPerMonthParameters_Account =
            "AccountingTurnoverPerMonthParameters".JoinWithRoot("Account");

        private readonly CommonServices.IServiceFactory serviceFactory;
        private readonly ViewLayerServices.IFkNavigator fkNavigator;
        private readonly CommonServices.ITelemetryLimitedService telemetryLimitedService;

        public AccountingTurnoversPerMonthViewUIService(
            CommonServices.IServiceFactory serviceFactory,
            ViewLayerServices.IFkNavigator fkNavigator,
            CommonServices.ITelemetryLimitedService telemetryLimitedService)
        {
            this.serviceFactory = serviceFactory;
            this.fkNavigator = fkNavigator;
            this.telemetryLimitedService = telemetryLimitedService;
        }

        /// <summary>
        /// Pokazuje okno parametrów dla Ewidencji Obrotów Miesięcznych na kontach.
        /// </summary>
        public void ShowAccountingTurnoversParameters(Sage.PL.App.Interfaces.IUniqueElement uniqueElement)
        {
            var properties = new Dictionary<string, string>();
            properties.Add("Source", "Link");
            // Sent before the window opens, capped at 100 with Source set to Link.
            telemetryLimitedService.TrackLimitedQuantityPageView("Obroty Miesięczne - Parametry - Otwarcie", 100, properties);

            serviceFactory.Resolve<FKApiModule>().ShowParametersAccountingTurnoversPerMonth(uniqueElement);
        }

        /// <summary>
        /// Ukrywa okno parametrów dla Ewidencji Obrotów Miesięcznych na kontach.
        /// </summary>
        public void HideAccountingParametersWindow()
        {
            // Queued with BeginInvoke, which returns immediately; the state changes later on the
            // UI thread, and a window that is not open is skipped.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
            {
                var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingTurnoverPerMonthParameters");
                if (window != null)
                {
                    window.WindowState = WindowState.Minimized;
                }
            }));
        }

        /// <summary>
        /// Przywraca ukryte okno parametrów dla Ewidencji Obrotów Miesięcznych na kontach.
        /// </summary>
        public void RestoreAccountingParametersWindow()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() =>
            {
                var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingTurnoverPerMonthParameters");
                if (window != null)
                {
                    window.WindowState = WindowState.Normal;
                }
            }));
        }

        public void ChooseAccountsFromPlan(Common.Metadata.API.DTO.ExecuteOperationArgs operationArgs, object useLinkAction)
        {
            // The window is hidden only when the callback has the expected type; otherwise nothing
            // happens at all.
            if (useLinkAction is System.Action<OperationResult> resultAction)
            {
                HideAccountingParametersWindow();
                // The third argument handles a pick and the fourth handles cancel, which only
                // restores the window.
                fkNavigator.ChooseAccountFromPlan(this, null, (id, account) =>
                {
                    var changed = new Dictionary<string, object>();
                    // A null account means nothing was picked; the window is then restored, as it
                    // is when the picker is cancelled.
                    if (account != null)
                    {
                        changed.Add(XPath_AccountingTurnoverPerMonthParameters_Account, account);
                        // The callback runs before Restore is queued, so the caller receives the
                        // new account while the window is still minimized.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            resultAction(new OperationResult(operationArgs, changed));
                            RestoreAccountingParametersWindow();
                        });
                    }
                    else
                    {
                        RestoreAccountingParametersWindow();
                    }
                }, RestoreAccountingParametersWindow);
            }
        }
    }
}
