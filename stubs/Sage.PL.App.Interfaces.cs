// Stand-in for the host application's contracts (Sage.PL.App.Interfaces): the running application's
// information (module code, product name for captions) and the unique element that owns a request or
// a message.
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
        LorvomexFinanseSage50c,
    }

    public interface IApplicationInfo
    {
        string ModuleCode { get; }

        string ProductNameWithLine { get; }

        ProductLine ProductLine { get; }
    }

    /// <summary>
    /// The running application's information, as the host sets it.
    /// </summary>
    public class ApplicationInfo : IApplicationInfo
    {
        public string ModuleCode { get; set; }

        public string ProductNameWithLine { get; set; }

        public ProductLine ProductLine { get; set; }
    }
}
