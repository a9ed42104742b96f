// Stand-in for the host's UI metadata store (Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories):
// the UI metadata the host keeps for each data name.
using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories
{
    public interface IUIMetadataRepository
    {
        string GetUIMetadata(string dataName);
    }

    public class UIMetadataRepository : IUIMetadataRepository
    {
        public Dictionary<string, string> UIMetadata { get; } = new Dictionary<string, string>();

        public string GetUIMetadata(string dataName)
        {
            return UIMetadata.TryGetValue(dataName, out var uiMetadata) ? uiMetadata : null;
        }
    }
}
