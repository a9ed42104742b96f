// Stand-in for the host's card-index menu helpers (Sage.PL.Common.Controls.Helpers): the operations
// of a card index's menus by path: the toolbar's own print, which prints the rows of the card index
// its parameter is given, and the operations the modules register for the card index.
using System.Linq;
using Prism.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Controls.Helpers
{
    public class CardIndexContextMenu
    {
        private const string ToolbarPrintPath = "Toolbar~/!Print";
        private readonly ICardIndexMenuOperationsRegister _menuOperationsRegister;
        private readonly string _cardIndexName;

        public CardIndexContextMenu(ICardIndexMenuOperationsRegister menuOperationsRegister, string cardIndexName)
        {
            _menuOperationsRegister = menuOperationsRegister;
            _cardIndexName = cardIndexName;
        }

        /// <summary>
        /// The operation at the path of the menus of this menu's card index, or null when there is
        /// none or the card index named is another. The toolbar's print prints the rows of the card
        /// index whose parts its parameter is given.
        /// </summary>
        public CardIndexMenuOperation GetSpecificMenuItem(string cardIndexName, string path)
        {
            if (cardIndexName != _cardIndexName)
            {
                return null;
            }

            if (path == ToolbarPrintPath)
            {
                return new CardIndexMenuOperation(path, "PrintAsPdfIcon2",
                    new DelegateCommand<CardIndexCommandParam>(p => p.GetInterface<IExport>()?.ExportGridDataToPdf()), 0, new CardIndexCommandParam(), 0);
            }

            return (_menuOperationsRegister as CardIndexMenuOperationsRegister)?.GetMenuOperations(cardIndexName)
                .FirstOrDefault(o => o.Path == path);
        }
    }
}
