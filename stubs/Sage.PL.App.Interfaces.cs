// Stand-in for the host shell's application contracts (Sage.PL.App.Interfaces).
namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// An element of the shell (a view, a list, its source) told apart by its unique id.
    /// </summary>
    public interface IUniqueElement
    {
        string UniqueId { get; set; }
    }
}
