/*
 * Lays out a slot for a filter editor above the Filtruj and Anuluj buttons. SetChild fills the
 * slot and remembers the component, and clicking Filtruj copies that component's FilterString
 * before closing the hosting dialog with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.CardIndexFilters
{
    /// <summary>
    /// Ramka okna szybkiego filtru listy: pokazuje część filtru i po zatwierdzeniu zostawia jej filtr
    /// w FilterString.
    /// </summary>
    public class CardIndexQuickFilterFrameView : UserControl
    {
        private readonly ContentControl _child = new ContentControl();
        /// <summary>
        /// Null until SetChild runs, so SetChild must run before Filtruj is clicked, because the
        /// click handler reads from this field.
        /// </summary>
        private IFilterSearchComponent _component;

        public CardIndexQuickFilterFrameView()
        {
            var ok = new Button { Content = "Filtruj", IsDefault = true };
            ok.Click += (s, e) =>
            {
                FilterString = _component.FilterString;
                // Setting DialogResult closes the window, and it works only when the window was
                // opened with ShowDialog.
                Window.GetWindow(this).DialogResult = true;
            };
            var cancel = new Button { Content = "Anuluj", IsCancel = true };
            Content = new StackPanel
            {
                Children =
                {
                    _child,
                    new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { ok, cancel } },
                },
            };
        }

        /// <summary>
        /// Stays null if the dialog is cancelled before any Filtruj click.
        /// </summary>
        public string FilterString { get; private set; }

        public void SetChild(UserControl child, IFilterSearchComponent component)
        {
            _component = component;
            child.DataContext = component;
            _child.Content = child;
        }
    }
}
