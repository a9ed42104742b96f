using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// A card-index source tied to one list instance by its unique id.
    /// </summary>
    public interface IUniqueQueryableSource<T> : ICardIndexQueryableSource<T>, IUniqueElement
    {
    }
}
