using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Parametry wyliczenia danych procedury OSS: rok, kwartał, bufor i kursy walut.
    /// </summary>
    public class OssProcedureView : UserControl
    {
        public OssProcedureView(OssProcedureViewModel viewModel)
        {
            ViewModel = viewModel;
            var year = new TextBox();
            year.SetBinding(TextBox.TextProperty, new Binding(nameof(OssProcedureViewModel.SelectedYear)));
            var quarter = new ComboBox { ItemsSource = new[] { "I", "II", "III", "IV" } };
            quarter.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(OssProcedureViewModel.SelectedQuarter)));
            var buffer = new CheckBox { Content = "Uwzględnij dane z bufora" };
            buffer.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(OssProcedureViewModel.IsIncludeDataInBuffer)));
            var currencies = new DataGrid { IsReadOnly = true };
            currencies.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(OssProcedureViewModel.Currencies)));
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.SetBinding(IsEnabledProperty, new Binding(nameof(OssProcedureViewModel.IsOkButtonEnabled)));
            ok.Click += (s, e) =>
            {
                if (ViewModel.Confirm())
                {
                    Window.GetWindow(this).DialogResult = true;
                }
            };
            var cancel = new Button { Content = "Anuluj", IsCancel = true };
            Content = new StackPanel
            {
                Children =
                {
                    new Label { Content = "Rok" },
                    year,
                    new Label { Content = "Kwartał" },
                    quarter,
                    buffer,
                    new Label { Content = "Kursy walut EBC" },
                    currencies,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } },
                },
            };
            Loaded += (s, e) => DataContext = ViewModel;
        }

        public OssProcedureViewModel ViewModel { get; }
    }
}
