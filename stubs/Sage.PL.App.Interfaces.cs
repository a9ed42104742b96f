// Stand-in for the host application's contracts (Sage.PL.App.Interfaces): the running application's
// information and the unique element that owns a request or a message.
namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// An element of the shell (a view, a list, its source) told apart by its unique id.
    /// </summary>
    public interface IUniqueElement
    {
        string UniqueId { get; set; }
    }

    /// <summary>
    /// The product line the application runs as.
    /// </summary>
    public enum ProductLine
    {
        FK,
    }

    public interface IApplicationInfo
    {
        string ProductNameWithLine { get; }

        ProductLine ProductLine { get; }
    }

    /// <summary>
    /// What the host says of the running application.
    /// </summary>
    public class ApplicationInfo : IApplicationInfo
    {
        public string ProductNameWithLine { get; set; }

        public ProductLine ProductLine { get; set; }
    }
}
