using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Ustawienie kategorii wpisów EDP dla zaznaczonych zapisów.
    /// </summary>
    public class EDPEntriesSetCategoryView : UserControl
    {
        public EDPEntriesSetCategoryView(EDPEntriesSetCategoryViewModel viewModel)
        {
            ViewModel = viewModel;
            var category = new TextBox();
            category.SetBinding(TextBox.TextProperty, new Binding(nameof(EDPEntriesSetCategoryViewModel.Category)));
            var ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (s, e) =>
            {
                ViewModel.SetCategory();
                Window.GetWindow(this).DialogResult = true;
            };
            var cancel = new Button { Content = "Anuluj", IsCancel = true };
            Content = new StackPanel
            {
                Children =
                {
                    new Label { Content = "Kategoria" },
                    category,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } },
                },
            };
            Loaded += (s, e) => DataContext = ViewModel;
        }

        public EDPEntriesSetCategoryViewModel ViewModel { get; }
    }
}
