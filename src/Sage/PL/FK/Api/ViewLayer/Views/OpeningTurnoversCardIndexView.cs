using System.Windows.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Obroty rozpoczęcia.
    /// </summary>
    public class OpeningTurnoversCardIndexView : UserControl
    {
        public OpeningTurnoversCardIndexView(ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO> source)
        {
            var cardIndexControl = new CardIndexControl();
            cardIndexControl.CardIndexGrid.SetSource(source);
            cardIndexControl.CardIndexGrid.Refresh();
            Content = new Grid { Children = { cardIndexControl } };
        }
    }
}
