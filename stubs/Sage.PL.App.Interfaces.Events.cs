// Stand-in for the host application's events (Sage.PL.App.Interfaces.Events): the filter applied to
// the list of one unique element.
using Sage.PL.App.Interfaces;

namespace Sage.PL.App.Interfaces.Events
{
    public class UniqueFilterAppliedEvent<T>
    {
        public UniqueFilterAppliedEvent(IUniqueElement uniqueElement, string filterString)
        {
            UniqueElement = uniqueElement;
            FilterString = filterString;
        }

        public IUniqueElement UniqueElement { get; }

        public string FilterString { get; }
    }
}
