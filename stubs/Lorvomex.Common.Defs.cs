// Stand-in for the host's common definitions (Lorvomex.Common.Defs): identifiers of documents and
// the result of an operation on them.
using System;

namespace Lorvomex.Common.Defs
{
    public interface IIdentifier
    {
        int Id { get; }

        Guid Guid { get; }
    }

    public class CIdentifier : IIdentifier
    {
        public CIdentifier(int id, Guid guid)
        {
            Id = id;
            Guid = guid;
        }

        public CIdentifier(Guid guid)
        {
            Guid = guid;
        }

        public int Id { get; }

        public Guid Guid { get; }
    }

    /// <summary>
    /// The result of an operation, under its title.
    /// </summary>
    public class CResult
    {
        public CResult(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
