/*
 * Shows the financial statement parameters view as a window and reports whether the user confirmed
 * it. A new view is created through the controls factory and given the caller's parameters via its
 * view model. It is then shown with a fixed title, the ConfirmLayout10 layout and a size of 450 by
 * 380.
 */
using System;
using System.Windows;
using Sage.PL.Common.Wpf.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;


namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class FinancialStatementParametersUIService : IFinancialStatementParametersUIService
    {
        private readonly IShellNavigator2 _shellNavigator;
        private readonly IControlsFactory _controlsFactory;

        public FinancialStatementParametersUIService(
            IShellNavigator2 shellNavigator,
            IControlsFactory controlsFactory)
        {
            // Both dependencies are checked here, so a missing one fails at construction rather
            // than when the window is first opened.
            _shellNavigator = shellNavigator ?? throw new ArgumentNullException(nameof(shellNavigator));
            _controlsFactory = controlsFactory ?? throw new ArgumentNullException(nameof(controlsFactory));
        }

        public bool ShowParametersWindow(FinancialStatementsParameters parameters)
        {
            var financialStatementsParametersView = _controlsFactory.Create<FinancialStatementsParametersView>();
            InitializeParametersView(financialStatementsParametersView, parameters);

            // ShowWindow returns bool?, and comparing it with true turns both false and null into
            // false.
            return ShowWindow(financialStatementsParametersView) == true;
        }

        private void InitializeParametersView(
            FinancialStatementsParametersView view,
            FinancialStatementsParameters parameters)
        {
            // If the view has no view model, the parameters are skipped and the window is still
            // shown.
            if (view.FinancialStatementsParametersViewModel != null)
            {
                view.FinancialStatementsParametersViewModel.SetParameters(parameters);
            }
        }

        private bool? ShowWindow(FinancialStatementsParametersView view)
        {
            return _shellNavigator.ShowWindow(view,
                new OpenViewParams
                {
                    Title = "Parametry", 
                    WindowLayoutType = WindowLayoutType.ConfirmLayout10, 
                    Size = new Size(450, 380)
                }
            );
        }
    }
}
