/*
 * Builds in code a dialog for choosing JPK markers for accounts. It holds the accounts text, two
 * KR marker combo boxes with bound position labels, a PD marker combo box, and OK and cancel
 * buttons. Every binding names a view-model property. The view model becomes the DataContext only
 * on Loaded, where its MarkerType picks whether the KR panel or the PD panel is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Wybór znaczników JPK_KR_PD dla zaznaczonych kont: KR1 i KR2 albo PD.
    /// </summary>
    public class AccountJpkMarkersView : UserControl
    {
        public AccountJpkMarkersView(AccountJpkMarkersViewModel viewModel)
        {
            ViewModel = viewModel;
            var accounts = new TextBlock();
            accounts.SetBinding(TextBlock.TextProperty, new Binding(nameof(AccountJpkMarkersViewModel.ProvidedAccountsText)));
            var kr1 = Markers(nameof(AccountJpkMarkersViewModel.SelectedKRMarker1));
            var kr2 = Markers(nameof(AccountJpkMarkersViewModel.SelectedKRMarker2));
            var pd = Markers(nameof(AccountJpkMarkersViewModel.SelectedPDMarker));
            var krLabel1 = new Label();
            krLabel1.SetBinding(ContentControl.ContentProperty, new Binding(nameof(AccountJpkMarkersViewModel.Position1Description)));
            var krLabel2 = new Label();
            krLabel2.SetBinding(ContentControl.ContentProperty, new Binding(nameof(AccountJpkMarkersViewModel.Position2Description)));
            var kr = new StackPanel { Children = { krLabel1, kr1, krLabel2, kr2 } };
            var pdPanel = new StackPanel { Children = { new Label { Content = "Znacznik PD" }, pd } };
            var ok = new Button { Content = "OK", IsDefault = true };
            // Closes the hosting window with a true result. This needs the control to sit in a
            // window shown with ShowDialog.
            ok.Click += (s, e) => Window.GetWindow(this).DialogResult = true;
            // IsCancel lets Escape or this button close the dialog with a false result.
            var cancel = new Button { Content = "Anuluj", IsCancel = true };
            Content = new StackPanel
            {
                Children =
                {
                    accounts,
                    kr,
                    pdPanel,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } },
                },
            };
            Loaded += (s, e) =>
            {
                // Tax shows only the PD panel, and any other type shows only the KR panel, so
                // MarkerType must be set before the view loads.
                var taxMarkers = ViewModel.MarkerType == JpkMarkerType.Tax;
                kr.Visibility = taxMarkers ? Visibility.Collapsed : Visibility.Visible;
                pdPanel.Visibility = taxMarkers ? Visibility.Visible : Visibility.Collapsed;
                // Until this line the bindings have no source, so the text, labels and lists stay
                // empty.
                DataContext = ViewModel;
            };
        }

        public AccountJpkMarkersViewModel ViewModel { get; }

        private static ComboBox Markers(string selectedPath)
        {
            // Items are shown and matched by Shortcut, so the bound value is the chosen marker's
            // Shortcut.
            var markers = new ComboBox { DisplayMemberPath = "Shortcut", SelectedValuePath = "Shortcut" };
            markers.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(AccountJpkMarkersViewModel.Markers)));
            // Two-way, so the choice is written back to the named view-model property.
            markers.SetBinding(Selector.SelectedValueProperty, new Binding(selectedPath) { Mode = BindingMode.TwoWay });
            return markers;
        }
    }
}
