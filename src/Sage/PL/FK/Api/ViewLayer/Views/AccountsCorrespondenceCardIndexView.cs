/*
 * Lists account correspondence rows from a card index source and lets the user set their
 * parameters in a dialog. OpenParametersAccountsCorrespondenceView builds a form over a new
 * parameters object, seeded from the given one or from the current calendar year. It shows the
 * form through the shell navigator. On confirmation it stores the object in the view model's open
 * parameters, passes them to the source and refreshes the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.Navigation.Interfaces;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Korespondencja kont 456 dla parametrów wskazanych w oknie parametrów.
    /// </summary>
    public class AccountsCorrespondenceCardIndexView : UserControl
    {
        /// <summary>
        /// Public field used here only for its open parameters; the same dictionary instance is
        /// handed to the source on each confirmation.
        /// </summary>
        public readonly CardIndexViewModel _viewModel = new CardIndexViewModel();
        private readonly ICardIndexQueryableSource<AccountsCorrespondenceCardIndexDTO> _source;
        private readonly IShellNavigator2 _shellNavigator;
        private readonly CardIndexControl _cardIndexControl = new CardIndexControl();

        public AccountsCorrespondenceCardIndexView(ICardIndexQueryableSource<AccountsCorrespondenceCardIndexDTO> source, IShellNavigator2 shellNavigator, IUnityContainer container)
        {
            _source = source;
            _shellNavigator = shellNavigator;
            _cardIndexControl.SetSource(source, container);
            Content = new Grid { Children = { _cardIndexControl } };
        }

        /// <summary>
        /// Opens the parameters window on a copy of the parameters (the current year when none are
        /// given); once confirmed, they become the view's parameters and the list is read for them.
        /// </summary>
        public void OpenParametersAccountsCorrespondenceView(AccountsCorrespondenceParameters parameters)
        {
            var year = DateTime.Today.Year;
            // Editing a copy leaves the caller's object unchanged if the dialog is cancelled. With
            // null parameters the period runs from 1 January to 31 December of today's year,
            // without buffer, and Account stays null.
            var edited = new AccountsCorrespondenceParameters
            {
                Account = parameters?.Account,
                PeriodFrom = parameters?.PeriodFrom ?? new DateTime(year, 1, 1),
                PeriodTo = parameters?.PeriodTo ?? new DateTime(year, 12, 31),
                WithBuffer = parameters?.WithBuffer ?? false,
            };
            var account = new TextBox();
            // The bindings name no source, so they resolve against the panel's DataContext, which
            // is the edited copy.
            account.SetBinding(TextBox.TextProperty, new Binding(nameof(AccountsCorrespondenceParameters.Account)));
            var periodFrom = new DatePicker();
            periodFrom.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(AccountsCorrespondenceParameters.PeriodFrom)));
            var periodTo = new DatePicker();
            periodTo.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(AccountsCorrespondenceParameters.PeriodTo)));
            var buffer = new CheckBox { Content = "Uwzględnij bufor" };
            buffer.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(AccountsCorrespondenceParameters.WithBuffer)));
            var ok = new Button { Content = "OK", IsDefault = true };
            var window = new StackPanel
            {
                DataContext = edited,
                Children =
                {
                    new Label { Content = "Konto" },
                    account,
                    new Label { Content = "Okres od" },
                    periodFrom,
                    new Label { Content = "Okres do" },
                    periodTo,
                    buffer,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, new Button { Content = "Anuluj", IsCancel = true } } },
                },
            };
            // OK closes the dialog with a true result by setting DialogResult on the window
            // hosting the panel; Cancel closes it through IsCancel.
            ok.Click += (s, e) => Window.GetWindow(window).DialogResult = true;
            // Only an explicit true counts; false or null leaves the parameters and the list
            // untouched.
            if (_shellNavigator.ShowDialog(window, new OpenViewParams { Title = "Parametry" }) == true)
            {
                // Overwrites the entry under Parameters on each confirmation, so the last
                // confirmed set wins.
                _viewModel.OpenParams["Parameters"] = edited;
                _source.SetParams(_viewModel.OpenParams);
                _cardIndexControl.CardIndexGrid.Refresh();
            }
        }
    }
}
