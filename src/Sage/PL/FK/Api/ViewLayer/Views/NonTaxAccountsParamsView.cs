using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Parametry zestawienia kont niepodatkowych.
    /// </summary>
    public class NonTaxAccountsParamsView : UserControl
    {
        public readonly NonTaxAccountsParamsViewModel _viewModel;

        public NonTaxAccountsParamsView(NonTaxAccountsParamsViewModel viewModel)
        {
            _viewModel = viewModel;
            var period = new TextBox();
            period.SetBinding(TextBox.TextProperty, new Binding(nameof(NonTaxAccountsParamsViewModel.Period)));
            Content = new StackPanel
            {
                Children =
                {
                    CheckBox("Uwzględnij bufor", nameof(NonTaxAccountsParamsViewModel.IncludeBuffer)),
                    CheckBox("Uwzględnij wynik finansowy", nameof(NonTaxAccountsParamsViewModel.IncludeFinancialResults)),
                    CheckBox("Narastająco", nameof(NonTaxAccountsParamsViewModel.PeriodIncreasing)),
                    new Label { Content = "Okres" },
                    period,
                },
            };
            Loaded += (s, e) => DataContext = _viewModel;
        }

        private static CheckBox CheckBox(string content, string path)
        {
            var checkBox = new CheckBox { Content = content };
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path));
            return checkBox;
        }
    }
}
