// Stand-in for the host's metadata data types (Sage.PL.Common.Metadata.API.DTO): popup arguments
// and results, validation messages, and the metadata DTO whose fields are read from and written
// to the popup's XML data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Enums;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools;

namespace Sage.PL.Common.Metadata.API.DTO
{
    public class ExecuteUIOperationArgs
    {
    }

    /// <summary>
    /// UI metadata and data metadata answered for a UI operation; null leaves the caller's
    /// defaults.
    /// </summary>
    public class UIOperationResult
    {
        public UIOperationResult(ExecuteUIOperationArgs args, string uiMetadata, string dataMetadata)
        {
            Args = args;
            UIMetadata = uiMetadata;
            DataMetadata = dataMetadata;
        }

        public ExecuteUIOperationArgs Args { get; }

        public string UIMetadata { get; }

        public string DataMetadata { get; }
    }

    public class PopupServiceArgs
    {
        public string DataMetadata { get; set; }

        public string UiMetadata { get; set; }

        public PossibleResults PossibleButtons { get; set; }

        public IDataOperationsService DataOperationsService { get; set; }

        public string InitialData { get; set; }

        /// <summary>
        /// Id of the record the popup reads and saves.
        /// </summary>
        public int? ObjectId { get; set; }

        /// <summary>
        /// Values handed to the popup's data operations.
        /// </summary>
        public Dictionary<string, object> ValuesDict { get; set; }
    }

    public class PopupServicePresentationArgs
    {
        public string Title { get; set; }

        public string Name { get; set; }

        public WindowLayoutType LayoutType { get; set; }

        public WindowType WindowType { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool IsSingleInstanceWindow { get; set; }
    }

    public class PopupServiceResult
    {
        public MessageResult OperationResult { get; set; }

        public string ResultData { get; set; }
    }

    public enum MessageSeverity
    {
        Error,
        Warning,
    }

    public class DataFieldMessage
    {
        public string Message { get; set; }

        public MessageSeverity Severity { get; set; }
    }

    public interface IMetadataField
    {
        string Text { get; set; }
    }

    /// <summary>
    /// One field of a metadata DTO; its text form is what the XML data holds.
    /// </summary>
    public class MetadataField<T> : IMetadataField, ISimpleTypeWrapper<T>
    {
        public T Value { get; set; }

        string IMetadataField.Text
        {
            get { return Value == null ? null : Convert.ToString(Value, CultureInfo.InvariantCulture); }
            set { Value = string.IsNullOrEmpty(value) && typeof(T) != typeof(string) ? default(T) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// Data of a popup: its fields are the properties of type MetadataField, its XML the element
    /// named DataName with one child per field.
    /// </summary>
    public abstract class MetadataDTO
    {
        public string DataName { get; set; }

        public string Xml
        {
            get { return new XElement(DataName, FieldProperties.Select(p => new XElement(p.Name, ((IMetadataField)p.GetValue(this))?.Text))).ToString(); }
        }

        internal IEnumerable<PropertyInfo> FieldProperties
        {
            get { return GetType().GetProperties().Where(p => typeof(IMetadataField).IsAssignableFrom(p.PropertyType)); }
        }
    }

    /// <summary>
    /// What a data operation runs on: the data path, the popup's XML data, the record id and the
    /// values the popup was opened with.
    /// </summary>
    public class ExecuteOperationArgs
    {
        public string DataXPath { get; set; }

        public string Data { get; set; }

        public int? ObjectId { get; set; }

        public Dictionary<string, object> Values { get; set; }
    }

    /// <summary>
    /// The outcome of a data operation: whether it failed, its messages, the values it hands back
    /// to the operation that asked for it, and the data it read.
    /// </summary>
    public class OperationResult
    {
        public OperationResult()
        {
        }

        public OperationResult(ExecuteOperationArgs args, Dictionary<string, object> values)
        {
            Args = args;
            Values = values;
        }

        public bool IsError { get; set; }

        public List<DataFieldMessage> Messages { get; } = new List<DataFieldMessage>();

        public ExecuteOperationArgs Args { get; }

        public Dictionary<string, object> Values { get; }

        /// <summary>
        /// The data a read found, as the popup's XML; null when there is none.
        /// </summary>
        public string Data { get; set; }
    }
}
