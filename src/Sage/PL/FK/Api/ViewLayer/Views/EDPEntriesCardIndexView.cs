using System.Windows;
using System.Windows.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Wpisy EDP; kontrolka listy jest dostępna pod nazwą CardIndexControl.
    /// </summary>
    public class EDPEntriesCardIndexView : UserControl
    {
        public EDPEntriesCardIndexView(ICardIndexQueryableSource<EDPEntryCardIndexDTO> source, EDPEntriesCardIndexViewModel viewModel, IUnityContainer container)
        {
            var cardIndexControl = new CardIndexControl { DataContext = viewModel };
            cardIndexControl.SetSource(source, container);
            cardIndexControl.CardIndexGrid.Refresh();
            NameScope.SetNameScope(this, new NameScope());
            RegisterName(nameof(CardIndexControl), cardIndexControl);
            Content = new Grid { Children = { cardIndexControl } };
        }
    }
}
