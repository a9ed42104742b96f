using System.Windows;
using System.Windows.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Wpisy EDP; kontrolka listy jest dostępna pod nazwą CardIndexControl.
    /// </summary>
    public class EDPEntriesCardIndexView : UserControl
    {
        public EDPEntriesCardIndexView(ICardIndexQueryableSource<EDPEntryCardIndexDTO> source, EDPEntriesCardIndexViewModel viewModel)
        {
            var cardIndexControl = new CardIndexControl { DataContext = viewModel };
            cardIndexControl.CardIndexGrid.SetSource(source);
            cardIndexControl.CardIndexGrid.Refresh();
            NameScope.SetNameScope(this, new NameScope());
            RegisterName(nameof(CardIndexControl), cardIndexControl);
            Content = new Grid { Children = { cardIndexControl } };
        }
    }
}
