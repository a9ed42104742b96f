/*
 * Drives the accounting turnovers last-analytical-level parameters window. Opening records a
 * telemetry page view and delegates to the module. Hiding and restoring find the window by name on
 * the UI dispatcher. Account choice hides the window and asks the navigator for accounts. It then
 * drops entries containing "x", joins the rest with "; ", and returns them on the UI thread under
 * an XPath key, while the navigator's other callback restores the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.Module.UIServices
{
  internal class AccountingTurnoversLastAnalyticalLevelViewUIService: IAccountingTurnoversLastAnalyticalLevelViewUIService
  {
    private readonly IServiceFactory serviceFactory;
    private readonly IFkNavigator fkNavigator;
    private readonly ITelemetryLimitedService telemetryLimitedService;

    public AccountingTurnoversLastAnalyticalLevelViewUIService(IServiceFactory serviceFactory, IFkNavigator fkNavigator, ITelemetryLimitedService telemetryLimitedService)
    {
      this.serviceFactory = serviceFactory;
      this.fkNavigator = fkNavigator;
      this.telemetryLimitedService = telemetryLimitedService;
    }

    public void ShowAccountingTurnoversLastAnalyticalLevelParameters(IUniqueElement uniqueElement)
    {
      var props = new Dictionary<string, string>
        {
           { "Source", "Link" }
        };

      // The page view is tagged with Source=Link.
      telemetryLimitedService.TrackLimitedQuantityPageView(
        "Obroty na kontach - Parametry - Otwarcie", 100, props );

      var module = serviceFactory.Resolve<FKApiModule>();
      module.ShowParametersAccountingTurnoversLastAnalyticalLevel(uniqueElement);
    }

    public void HideAccountingParametersWindow()
    {
      // BeginInvoke queues the work, so this returns before the window is minimized. If no window
      // with that Name is open, nothing happens.
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
      {
        var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingTurnoversLastAnalyticalLevelParameters");

        if (window != null)
        {
          window.WindowState = WindowState.Minimized;
        }
      }));
    }
    public void RestoreAccountingParametersWindow()
    {
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
      {
        var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountingTurnoversLastAnalyticalLevelParameters");

        if (window != null)
        {
          window.WindowState = WindowState.Normal;
        }
      }));
    }

    /// <summary>
    /// The key under which the chosen accounts are reported back in the operation result.
    /// </summary>
    private static readonly string XPath_AccountingTurnoversLastAnalyticalLevelParameters_Account = Sage.PL.Common.Metadata.API.Extensions.XPathExtensions   
        .JoinWithRoot
        (
                "AccountingTurnoversLastAnalyticalLevelParameters",
                "Account"
        );

    public void ChooseAccountsFromPlan(ExecuteOperationArgs operationArgs, object useLinkAction)
    {
        // The window is hidden first. If useLinkAction is not an Action<OperationResult>, nothing
        // else happens and it stays hidden.
        this.HideAccountingParametersWindow();
        if (useLinkAction is System.Action<OperationResult> resultAction)
        {
            fkNavigator.ChooseAccountsFromPlan(
                this,
                (id, list) =>
                {
                    Task.Run(() =>
                    {
                        var settings = new BusinessLayer.Entities.NonTaxAccountsSettings()
                        {
                            Accounts = new List<NonTaxAccountDTO>()
                        };
                        // This reassigns the captured list, so the continuation below sees the
                        // filtered list. For example, ["201", "20x"] becomes ["201"].
                        list = list.Where(x => !x.Contains("x")).ToList();

                        settings.Accounts.AddRange(list.Select(x => new NonTaxAccountDTO() 
                        { Account = x }));
                    }).ContinueWith(x =>
                    {
                        // ContinueWith runs on a pool thread after the Task.Run body completes.
                        var changed = new Dictionary<string, object>();
                        
                        // For example, ["201", "202"] gives "201; 202", and an empty list gives
                        // "".
                        var accounts = string.Join("; ", list);

                        if (accounts != null)
                        {
                            changed.Add(XPath_AccountingTurnoversLastAnalyticalLevelParameters_Account, accounts);

                            // Invoke marshals the result back to the UI thread synchronously,
                            // because the continuation runs on a pool thread.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                resultAction(new OperationResult(operationArgs, changed));
                            });
                        }
                    });

                },
                () => this.RestoreAccountingParametersWindow());
        }
    }
  }
}
