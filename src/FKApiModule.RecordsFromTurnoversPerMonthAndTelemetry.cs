using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;
using Prism.Modularity;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Unity;

namespace Sage.PL.FK.Api.Module
{
    /// <summary>
    /// Zapisy otwierane z obrotów miesięcznie: parametry i składniki BO/OR, śledzenie czasu
    /// odpowiedzi listy oraz telemetria zdarzeń.
    /// </summary>
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        private const string ExecuteOverFromSegmentedTablesSettingName = "ExecuteOverFromSegmentedTables";
        private static readonly TimeSpan ResponseTrackingTimeout = TimeSpan.FromMinutes(5);

        private static bool IsSucceeded(Task task)
        {
            return task.Status == TaskStatus.RanToCompletion;
        }

        /// <summary>
        /// Stores the records parameters and their BO/OR components for the drilled-down records
        /// view, then refreshes its grid on the UI thread so it reads the stored parameters.
        /// </summary>
        private void LoadAccountingRecordsParametersAndDocuments(XDocument accountingRecordsParameters,
            IAccountingRecordsCardIndexFilterManager accountingRecordsCardIndexFilterManager,
            AccountingTurnoversPerMonthCardIndexView accountingTurnoversPerMonthView,
            AccountingRecordsCardIndexView accountingRecordsView,
            IFkNavigator fkNavigator,
            bool showBusyIndicator)
        {
            UpdateAccountingRecordsParametersFromTurnoversPerMonth(accountingRecordsParameters);
            Application.Current.Dispatcher.Invoke(() => accountingRecordsView?.CardIndexGrid?.Refresh());
        }

        /// <summary>
        /// The application setting saying that the records query runs over the segmented tables,
        /// whose response time is not tracked.
        /// </summary>
        private bool GetExecuteOverFromSegmentedTablesSetting(string uniqueId)
        {
            return _appSettingsProvider.Value.Get<bool>(ExecuteOverFromSegmentedTablesSettingName);
        }

        /// <summary>
        /// Measures how long the records grid takes to load the rows for the parameters and sends
        /// it as telemetry with the period of the parameters; a grid that does not finish within
        /// the timeout is not reported.
        /// </summary>
        private void StartResponseTracking(XDocument accountingRecordsParameters, AccountingRecordsCardIndexView accountingRecordsView)
        {
            var grid = accountingRecordsView?.CardIndexGrid as BaseGridControl;
            if (grid == null)
            {
                return;
            }

            var stopwatch = Stopwatch.StartNew();
            var root = accountingRecordsParameters.Root;
            var period = $"{root?.Element("PeriodFrom")?.Value}-{root?.Element("PeriodTo")?.Value}";
            Task.Run(async () =>
            {
                try
                {
                    while (Application.Current.Dispatcher.Invoke(() => grid.RefreshingCollection))
                    {
                        if (stopwatch.Elapsed > ResponseTrackingTimeout)
                        {
                            return;
                        }

                        await Task.Delay(100);
                    }

                    var properties = new Dictionary<string, string>
                    {
                        { "Period", period },
                        { "ResponseTime", stopwatch.ElapsedMilliseconds.ToString() }
                    };
                    _container.Resolve<ITelemetryLimitedService>().TrackLimitedQuantityPageView("Zapisy na kontach - czas odpowiedzi", 50, properties);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, ex.Message);
                }
            });
        }

        /// <summary>
        /// Event telemetry of a window: its name and menu position; failures are only logged.
        /// </summary>
        private void TelemetryTrackPageView(MessageType messageType, string name, string windowPath, string secondName)
        {
            try
            {
                var properties = new Dictionary<string, string>
                {
                    { "OpenPosition", windowPath },
                    { "MessageType", messageType.ToString() }
                };

                _container.Resolve<ITelemetryLimitedService>().TrackPageView(name, properties);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
        }
    }
}
