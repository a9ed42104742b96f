using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    /// <summary>
    /// Keeps the parameters (an XML document) of each list instance under its unique id, and builds
    /// the list's filter string and SQL function parameters from them.
    /// </summary>
    public abstract class CardIndexFilterManager
    {
        private readonly ConcurrentDictionary<string, string> _parameters = new ConcurrentDictionary<string, string>();
        private readonly string _parametersName;

        protected CardIndexFilterManager(string parametersName)
        {
            _parametersName = parametersName;
        }

        /// <summary>
        /// Creates the default parameters for the list instance, unless it already has some.
        /// </summary>
        public void CreateParametersFor(IUniqueElement uid)
        {
            if (uid?.UniqueId != null)
            {
                _parameters.TryAdd(uid.UniqueId, CreateDocument(uid.UniqueId, GetDefaultParameters()).ToString());
            }
        }

        /// <summary>
        /// The parameters kept for the list instance, or null when it has none.
        /// </summary>
        public string GetParametersFor(IUniqueElement uid)
        {
            return uid?.UniqueId != null && _parameters.TryGetValue(uid.UniqueId, out var parameters) ? parameters : null;
        }

        public void SetParametersFor(IUniqueElement uid, string parameters)
        {
            if (uid?.UniqueId != null)
            {
                _parameters[uid.UniqueId] = parameters;
            }
        }

        /// <summary>
        /// The grid filter on the account: ';'-separated accounts, where '*' stands for any text and
        /// '?' for one character, e.g. "201*;202" gives "[Account] Like '201%' Or [Account] = '202'".
        /// No account or "*" alone gives no filter.
        /// </summary>
        public string CreateFilterStringFor(IUniqueElement uid)
        {
            var parameters = GetParametersFor(uid);
            var account = (string)ReadValue(parameters == null ? null : XDocument.Parse(parameters).Root, "Account", string.Empty);
            var accounts = account.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            if (accounts.Count == 0 || accounts.Contains("*"))
            {
                return string.Empty;
            }

            return string.Join(" Or ", accounts.Select(x => x.IndexOfAny(new[] { '*', '?' }) < 0
                ? $"[Account] = '{x.Replace("'", "''")}'"
                : $"[Account] Like '{x.Replace("'", "''").Replace('*', '%').Replace('?', '_')}'"));
        }

        /// <summary>
        /// One parameter for each value of the list instance's parameters, a missing value taking its
        /// default; none when the list instance has no parameters.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement uid)
        {
            var parameters = GetParametersFor(uid);
            return parameters == null
                ? new Dictionary<string, object>()
                : ReadParameters(XDocument.Parse(parameters).Root);
        }

        /// <summary>
        /// The parameters of the list with their default values, which also give the type each value
        /// is read as.
        /// </summary>
        protected abstract IDictionary<string, object> GetDefaultParameters();

        protected IDictionary<string, object> ReadParameters(XElement parameters)
        {
            return GetDefaultParameters().ToDictionary(x => x.Key, x => ReadValue(parameters, x.Key, x.Value));
        }

        protected static object ReadValue(XElement parameters, string name, object defaultValue)
        {
            var value = parameters?.Element(name)?.Value;
            return string.IsNullOrWhiteSpace(value)
                ? defaultValue
                : Convert.ChangeType(value, defaultValue.GetType(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps the values as the parameters of the list instance, or of a new one when uid is null,
        /// and returns them with the list instance's id in Uid.
        /// </summary>
        protected XDocument StoreParametersFor(IUniqueElement uid, IDictionary<string, object> values)
        {
            var uniqueId = uid?.UniqueId ?? Guid.NewGuid().ToString();
            var document = CreateDocument(uniqueId, values);
            _parameters[uniqueId] = document.ToString();
            return document;
        }

        /// <summary>
        /// Widens the period to whole months: PeriodFrom to the first day of its month, PeriodTo to
        /// the last day of its month.
        /// </summary>
        protected static void ExtendPeriodToWholeMonths(IDictionary<string, object> values)
        {
            var periodFrom = (DateTime)values["PeriodFrom"];
            var periodTo = (DateTime)values["PeriodTo"];
            values["PeriodFrom"] = new DateTime(periodFrom.Year, periodFrom.Month, 1);
            values["PeriodTo"] = new DateTime(periodTo.Year, periodTo.Month, 1).AddMonths(1).AddDays(-1);
        }

        private XDocument CreateDocument(string uniqueId, IDictionary<string, object> values)
        {
            return new XDocument(new XElement(_parametersName,
                new XElement("Uid", uniqueId),
                values.Select(x => new XElement(x.Key, x.Value))));
        }
    }
}
