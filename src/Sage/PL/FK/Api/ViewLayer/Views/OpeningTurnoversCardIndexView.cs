using System.Windows.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Obroty rozpoczęcia.
    /// </summary>
    public class OpeningTurnoversCardIndexView : UserControl
    {
        public OpeningTurnoversCardIndexView(ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO> source, IUnityContainer container)
        {
            var cardIndexControl = new CardIndexControl();
            cardIndexControl.SetSource(source, container);
            cardIndexControl.CardIndexGrid.Refresh();
            Content = new Grid { Children = { cardIndexControl } };
        }
    }
}
