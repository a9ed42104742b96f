// Stand-in for the host's card-index view models (Sage.PL.Common.Application.ViewModels.CardIndex):
// the parameters a card-index view was opened with, by name.
using System.Collections.Generic;

namespace Sage.PL.Common.Application.ViewModels.CardIndex
{
    public class CardIndexViewModel
    {
        public IDictionary<string, object> OpenParams { get; } = new Dictionary<string, object>();

        /// <summary>
        /// The open parameter of the name, or null when the view has none.
        /// </summary>
        public object GetOpenParam(string name)
        {
            return OpenParams.TryGetValue(name, out var value) ? value : null;
        }
    }
}
