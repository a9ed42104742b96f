using System;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the documents without settlement Card Index.
    /// </summary>
    public class DocumentsWithoutSettlementCardIndexQueryableSource : CardIndexQueryableSource<DocumentsWithoutSettlementCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentsWithoutSettlementCardIndexQueryableSource"/> class.
        /// </summary>
        /// <param name="dynamicDataRepository">
        /// An repository of dynamic data, for access to data.
        /// </param>
        /// <param name="columnDescriptionNavigator">
        /// The column description conditional elements navigator.
        /// </param>
        /// <param name="cardIndexFeaturesSwitch">
        /// The card index features switch.
        /// </param>
        /// <param name="documentsWithoutSettlementCardIndexRepository">
        /// The repository of Documents Without Settlement Card Index.
        /// </param>
        public DocumentsWithoutSettlementCardIndexQueryableSource(
                                                IDynamicDataRepository dynamicDataRepository,
                                                IColumnDescriptionNavigator columnDescriptionNavigator,
                                                ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                IDocumentsWithoutSettlementCardIndexRepository documentsWithoutSettlementCardIndexRepository)
            : base(dynamicDataRepository,
            columnDescriptionNavigator,
            cardIndexFeaturesSwitch, "DocumentsWithoutSettlementCardIndexView")
        {
            _documentsWithoutSettlementCardIndexRepository = documentsWithoutSettlementCardIndexRepository;
            _parameters = null;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>The query.</value>
        public override IQueryable Query
        {
            get
            {
                // No empty-parameter guard exists here: the repository is always asked for
                // parameters, even when none are set and null is passed in.
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // GetDocumentsWithoutSettlementParameters returns null until SetParams supplies a
                // valid dictionary, so the repository must handle null.
                dynamicDataRepository.Parameters = _documentsWithoutSettlementCardIndexRepository.GetSqlFunctionParameters(GetDocumentsWithoutSettlementParameters());

                return dynamicDataRepository.GetDynamicDb().GetIQuerable();
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Sets the parameters of the query and refreshes it.
        /// </summary>
        public override void SetParams(IDictionary<string, object> dictParams)
        {
            base.SetParams(dictParams);

            // The dictionary is stored before FireQueryChanged so the triggered requery reads the
            // new parameters.
            _parameters = dictParams;
            FireQueryChanged();
        }

        /// <summary>
        /// Gets the data table using the parameters of the documents without settlement.
        /// </summary>
        public override DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending)
        {
            // Table reads such as export use the same parameters as the grid, converted to
            // database parameters.
            return GetDataTable(columns, where, columnsToSort, columnsSortedDescending,
                _documentsWithoutSettlementCardIndexRepository.GetSqlFunctionDbParameters(GetDocumentsWithoutSettlementParameters()));
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Gets the params.
        /// </summary>
        /// <returns>The parameters of the documents without settlement, or null when none are set.</returns>
        protected DocumentsWithoutSettlementParameters GetDocumentsWithoutSettlementParameters()
        {
            // Only a concrete Dictionary holding a "Parameters" entry of the right type is
            // accepted; any other IDictionary, a missing key or a different value type gives null
            // instead of throwing.
            if (_parameters is Dictionary<string, object> dict
                && dict.TryGetValue("Parameters", out var val) && val is DocumentsWithoutSettlementParameters documentsWithoutSettlementParameters)
            {
                return documentsWithoutSettlementParameters;
            }
            else
            {
                return null;
            }
        }

        #endregion Protected Methods

        #region Fields

        private readonly IDocumentsWithoutSettlementCardIndexRepository _documentsWithoutSettlementCardIndexRepository;
        private IDictionary<string, object> _parameters;

        #endregion Fields
    }
}
