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

    public interface IDataOperationsService
    {
    }

    public interface IServiceFactory
    {
    }

    public interface IMetadataDTOGenericService
    {
        OperationResult Read<T>(out T dto, int id, Dictionary<string, object> args) where T : MetadataDTO, new();
    }

    /// <summary>
    /// Reads the data the host keeps for each data type (named like the DTO) and record id.
    /// </summary>
    public class MetadataDTOGenericService : IMetadataDTOGenericService
    {
        public Dictionary<(string DataName, int Id), string> Data { get; } = new Dictionary<(string DataName, int Id), string>();

        public OperationResult Read<T>(out T dto, int id, Dictionary<string, object> args) where T : MetadataDTO, new()
        {
            dto = Data.TryGetValue((typeof(T).Name, id), out var data) ? new MetadataDTOFactory().CreateFromData<T>(data) : null;
            return new OperationResult { IsError = dto == null };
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

    public class PopupUIService : IPopupUIService
    {
        /// <summary>
        /// The user's answer to a popup; a popup closed without one counts as cancelled.
        /// </summary>
        public Func<PopupServiceArgs, PopupServicePresentationArgs, PopupServiceResult> Answer { get; set; }

        public PopupServiceResult Show(PopupServiceArgs args, PopupServicePresentationArgs presentationArgs)
        {
            return Answer?.Invoke(args, presentationArgs) ?? new PopupServiceResult { OperationResult = MessageResult.Cancel };
        }

        public PopupServiceResult Show(string name, PopupServicePresentationArgs presentationArgs, PopupServiceArgs args)
        {
            return Show(args, presentationArgs);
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
    }

    public interface IMainUIMetadataService
    {
    }

    public interface IMetadataViewPool
    {
    }

    public class PreallocateKind
    {
    }
}
