// Stand-in for the host's metadata application services (Sage.PL.Common.Metadata.ApplicationLayer.Services):
// the data-change notification plug-ins registered for data names, and the host's own data
// operations of customizations and key gestures.
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Services
{
    public class CustomizationUIDataOperationsService : IDataOperationsService
    {
    }

    public class KeyGestureUIDataOperationsService : IDataOperationsService
    {
    }

    public interface IDataNotificationsService
    {
        void RegisterDataNotificationsPlugin<T>(IEnumerable<string> dataNames);
    }

    /// <summary>
    /// Keeps the notification plug-in types registered for each data name.
    /// </summary>
    public class DataNotificationsService : IDataNotificationsService
    {
        public List<(string DataName, Type Type)> Plugins { get; } = new List<(string DataName, Type Type)>();

        public void RegisterDataNotificationsPlugin<T>(IEnumerable<string> dataNames)
        {
            Plugins.AddRange(dataNames.Select(n => (n, typeof(T))));
        }
    }
}
