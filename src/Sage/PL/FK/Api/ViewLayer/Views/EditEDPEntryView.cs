using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Dodawanie i edycja wpisu EDP: zapis na koncie i kategoria; daty płatności i wzorca do wglądu.
    /// </summary>
    public class EditEDPEntryView : UserControl
    {
        public EditEDPEntryView(EditEDPEntryViewModel viewModel)
        {
            ViewModel = viewModel;
            var record = new TextBox();
            record.SetBinding(TextBox.TextProperty, new Binding(nameof(EditEDPEntryViewModel.AccountingRecordId)));
            var category = new TextBox();
            category.SetBinding(TextBox.TextProperty, new Binding(nameof(EditEDPEntryViewModel.Category)));
            var paymentDate = new DatePicker { IsEnabled = false };
            paymentDate.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(EditEDPEntryViewModel.PaymentDate)) { Mode = BindingMode.OneWay });
            var patternDate = new DatePicker { IsEnabled = false };
            patternDate.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(EditEDPEntryViewModel.PatternDate)) { Mode = BindingMode.OneWay });
            var save = new Button { Content = "Zapisz", IsDefault = true };
            save.Click += (s, e) => ViewModel.Save();
            Content = new StackPanel
            {
                Children =
                {
                    new Label { Content = "Zapis na koncie" },
                    record,
                    new Label { Content = "Kategoria" },
                    category,
                    new Label { Content = "Data płatności" },
                    paymentDate,
                    new Label { Content = "Data wzorca" },
                    patternDate,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { save } },
                },
            };
            Loaded += (s, e) => DataContext = ViewModel;
        }

        public EditEDPEntryViewModel ViewModel { get; }
    }
}
