using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Providers;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Lista wpisów EDP otwarta dla zapisu: dane, którymi wypełniany jest nowy wpis, i czy od razu
    /// go otworzyć.
    /// </summary>
    public class EDPEntriesCardIndexViewModel : CardIndexViewModel, IEDPContextHolder
    {
        private EDPEntryCardIndexDTO _context;

        public bool OpenNewEDPEntry { get; set; }

        public bool HasEDPContext
        {
            get { return _context != null; }
        }

        public void SetEDPContext(EDPEntryCardIndexDTO context)
        {
            _context = context;
        }

        /// <summary>
        /// The data a new entry starts from, or null when the list was opened without it.
        /// </summary>
        public EDPEntryCardIndexDTO GetEDPContext()
        {
            return _context;
        }
    }
}
