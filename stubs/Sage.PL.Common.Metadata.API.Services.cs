// Stand-in for the host's metadata services (Sage.PL.Common.Metadata.API.Services): metadata
// popups, their data metadata and DTO factory, the DTO data the host keeps, and the validation
// window. Nothing is drawn here; a popup or the validation window answers what the example host or
// a test says the user chose.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Common.Metadata.API.DTO;
using Unity;

namespace Sage.PL.Common.Metadata.API.Services
{
    public interface ICustomizationTypesProvider
    {
        bool IsDataXPathSupported(string dataXPath);

        IEnumerable<string> GetSupportedDataNames();
    }

    public interface IUIMetadataService
    {
        UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args);
    }

    /// <summary>
    /// The data operations of a popup's data path. The host runs <see cref="Read"/> for the data of
    /// a popup opened without any, and <see cref="Save"/> when the user confirms it; a service with
    /// nothing to read or store keeps the default.
    /// </summary>
    public interface IDataOperationsService
    {
        OperationResult Read(ExecuteOperationArgs args)
        {
            return new OperationResult();
        }

        OperationResult Save(ExecuteOperationArgs args)
        {
            return new OperationResult();
        }
    }

    public interface IServiceFactory
    {
        object ConstructService(Type serviceType);
    }

    public interface IMetadataDTOGenericService
    {
        OperationResult Read<T>(out T dto, int id, Dictionary<string, object> args) where T : MetadataDTO, new();
    }

    /// <summary>
    /// Reads a data type (named like the DTO) for a record id through the data operations
    /// registered for its data path; no data read is no DTO.
    /// </summary>
    public class MetadataDTOGenericService : IMetadataDTOGenericService
    {
        private readonly MainDataOperationsService _dataOperations;

        public MetadataDTOGenericService(MainDataOperationsService dataOperations)
        {
            _dataOperations = dataOperations;
        }

        public OperationResult Read<T>(out T dto, int id, Dictionary<string, object> args) where T : MetadataDTO, new()
        {
            var dataName = typeof(T).Name;
            var result = _dataOperations.GetServices(dataName)
                .Select(s => s.Read(new ExecuteOperationArgs { DataXPath = dataName, ObjectId = id, Values = args }))
                .FirstOrDefault(r => r.IsError || r.Data != null) ?? new OperationResult();
            dto = result.Data == null ? null : new MetadataDTOFactory().CreateFromData<T>(result.Data);
            return result;
        }
    }

    public interface IDataMetadataService
    {
        string GetDataMetadataXml(string dataName);
    }

    /// <summary>
    /// Keeps the data metadata the host registered for each data name.
    /// </summary>
    public class DataMetadataService : IDataMetadataService
    {
        public Dictionary<string, string> DataMetadata { get; } = new Dictionary<string, string>();

        public string GetDataMetadataXml(string dataName)
        {
            return DataMetadata.TryGetValue(dataName, out var dataMetadata) ? dataMetadata : null;
        }
    }

    public interface IPopupUIService
    {
        PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs);

        PopupServiceResult Show(string name, PopupServicePresentationArgs presentationArgs, PopupServiceArgs args);
    }

    /// <summary>
    /// The shell's popup: it answers what the host or a test says the user chose. A popup opened
    /// without data reads it through its data operations service; when the user confirms, the data
    /// the popup returns is saved through that service, else through those registered for the
    /// data's root.
    /// </summary>
    public class PopupUIService : IPopupUIService
    {
        private readonly MainDataOperationsService _dataOperations;

        public PopupUIService(MainDataOperationsService dataOperations)
        {
            _dataOperations = dataOperations;
        }

        /// <summary>
        /// The user's answer to a popup; a popup closed without one counts as cancelled.
        /// </summary>
        public Func<PopupServiceArgs, PopupServicePresentationArgs, PopupServiceResult> Answer { get; set; }

        public PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs)
        {
            return Show(presentationArgs.Name, presentationArgs, args);
        }

        public PopupServiceResult Show(string name, PopupServicePresentationArgs presentationArgs, PopupServiceArgs args)
        {
            if (args.InitialData == null)
            {
                args.InitialData = GetServices(args, name)
                    .Select(s => s.Read(new ExecuteOperationArgs { DataXPath = name, ObjectId = args.ObjectId, Values = args.ValuesDict }).Data)
                    .FirstOrDefault(d => d != null);
            }

            var result = Answer?.Invoke(args, presentationArgs) ?? new PopupServiceResult { OperationResult = MessageResult.Cancel };
            if (result.OperationResult == MessageResult.OK && !string.IsNullOrEmpty(result.ResultData))
            {
                var dataXPath = XElement.Parse(result.ResultData).Name.LocalName;
                foreach (var service in GetServices(args, dataXPath))
                {
                    service.Save(new ExecuteOperationArgs { DataXPath = dataXPath, Data = result.ResultData, ObjectId = args.ObjectId, Values = args.ValuesDict });
                }
            }

            return result;
        }

        private IEnumerable<IDataOperationsService> GetServices(PopupServiceArgs args, string dataXPath)
        {
            return args.DataOperationsService != null ? new[] { args.DataOperationsService } : _dataOperations.GetServices(dataXPath);
        }
    }

    public interface IValidationInfoUIService
    {
        bool? Show(IList<DataFieldMessage> result, Action togglingProc, Action closeProc, bool isDialog, string caption);

        bool? Show(IList<DataFieldMessage> result);
    }

    public class ValidationInfoUIService : IValidationInfoUIService
    {
        /// <summary>
        /// The user's answer to the messages shown: true confirmed, false cancelled, null closed.
        /// </summary>
        public Func<IList<DataFieldMessage>, bool?> Answer { get; set; }

        public bool? Show(IList<DataFieldMessage> result, Action togglingProc, Action closeProc, bool isDialog, string caption)
        {
            return Answer?.Invoke(result);
        }

        public bool? Show(IList<DataFieldMessage> result)
        {
            return Answer?.Invoke(result);
        }
    }

    public interface IMetadataDTOFactory
    {
        T Create<T>(string dataName, bool createFields) where T : MetadataDTO, new();

        T CreateFromData<T>(string data) where T : MetadataDTO, new();

        T CreateFromMetadata<T>(string dataMetadata) where T : MetadataDTO, new();
    }

    /// <summary>
    /// Builds metadata DTOs: empty, from a popup's XML data, or with the fields a data metadata
    /// names.
    /// </summary>
    public class MetadataDTOFactory : IMetadataDTOFactory
    {
        public T Create<T>(string dataName, bool createFields) where T : MetadataDTO, new()
        {
            var dto = new T { DataName = dataName };
            foreach (var property in dto.FieldProperties.Where(p => createFields))
            {
                property.SetValue(dto, Activator.CreateInstance(property.PropertyType));
            }

            return dto;
        }

        public T CreateFromData<T>(string data) where T : MetadataDTO, new()
        {
            var root = XElement.Parse(data);
            var dto = Create<T>(root.Name.LocalName, true);
            foreach (var property in dto.FieldProperties)
            {
                var element = root.Element(property.Name);
                if (element != null)
                {
                    ((IMetadataField)property.GetValue(dto)).Text = element.Value;
                }
            }

            return dto;
        }

        public T CreateFromMetadata<T>(string dataMetadata) where T : MetadataDTO, new()
        {
            var fieldNames = XElement.Parse(dataMetadata).Elements("Field").Select(f => (string)f.Attribute("Name")).ToList();
            var dto = Create<T>(typeof(T).Name, false);
            foreach (var property in dto.FieldProperties.Where(p => fieldNames.Contains(p.Name)))
            {
                property.SetValue(dto, Activator.CreateInstance(property.PropertyType));
            }

            return dto;
        }
    }

    public interface IMainDataOperationsService
    {
        void RegisterDataOperationsService<T>(IEnumerable<string> dataXPaths) where T : IDataOperationsService;
    }

    /// <summary>
    /// Keeps the data operations service types registered for each data path and builds them from
    /// the container when a popup of that path is confirmed.
    /// </summary>
    public class MainDataOperationsService : IMainDataOperationsService
    {
        private readonly IUnityContainer _container;
        private readonly List<(string DataXPath, Type Type)> _services = new List<(string DataXPath, Type Type)>();

        public MainDataOperationsService(IUnityContainer container)
        {
            _container = container;
        }

        public void RegisterDataOperationsService<T>(IEnumerable<string> dataXPaths) where T : IDataOperationsService
        {
            _services.AddRange(dataXPaths.Select(p => (p, typeof(T))));
        }

        public IEnumerable<IDataOperationsService> GetServices(string dataXPath)
        {
            return _services.Where(s => s.DataXPath == dataXPath).Select(s => (IDataOperationsService)_container.Resolve(s.Type)).ToList();
        }
    }

    public interface IMainUIMetadataService
    {
        void RegisterUIMetadataService<T>(IEnumerable<string> dataXPaths) where T : IUIMetadataService;
    }

    /// <summary>
    /// Keeps the UI metadata service types registered for each data path.
    /// </summary>
    public class MainUIMetadataService : IMainUIMetadataService
    {
        public List<(string DataXPath, Type Type)> Services { get; } = new List<(string DataXPath, Type Type)>();

        public void RegisterUIMetadataService<T>(IEnumerable<string> dataXPaths) where T : IUIMetadataService
        {
            Services.AddRange(dataXPaths.Select(p => (p, typeof(T))));
        }
    }

    public interface IMetadataViewPool
    {
        void RegisterDataName(string dataName, PreallocateKind preallocateKind, int preallocateCount, int maxPoolSize);

        void Clear(string dataName);
    }

    /// <summary>
    /// Keeps the data names whose popup views the host pools, with how it pools them; clearing
    /// with an empty name forgets them all.
    /// </summary>
    public class MetadataViewPool : IMetadataViewPool
    {
        public Dictionary<string, (PreallocateKind Kind, int PreallocateCount, int MaxPoolSize)> DataNames { get; } = new Dictionary<string, (PreallocateKind Kind, int PreallocateCount, int MaxPoolSize)>();

        public void RegisterDataName(string dataName, PreallocateKind preallocateKind, int preallocateCount, int maxPoolSize)
        {
            DataNames[dataName] = (preallocateKind, preallocateCount, maxPoolSize);
        }

        public void Clear(string dataName)
        {
            if (string.IsNullOrEmpty(dataName))
            {
                DataNames.Clear();
            }
            else
            {
                DataNames.Remove(dataName);
            }
        }
    }

    [Flags]
    public enum PreallocateKind
    {
        None = 0,
        OnLogon = 1,
        OnCardIndexOpen = 2,
        RevertOnClose = 4,
    }
}
