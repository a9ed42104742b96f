using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the accounts correspondence Card Index.
    /// </summary>
    public class AccountsCorrespondenceCardIndexQueryableSource : CardIndexQueryableSource<AccountsCorrespondenceCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsCorrespondenceCardIndexQueryableSource"/> class.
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
        /// <param name="accountsCorrespondenceCardIndexRepository">
        /// The repository of Accounts Correspondence Card Index.
        /// </param>
        public AccountsCorrespondenceCardIndexQueryableSource(
                                                IDynamicDataRepository dynamicDataRepository,
                                                IColumnDescriptionNavigator columnDescriptionNavigator,
                                                ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                IAccountsCorrespondenceCardIndexRepository accountsCorrespondenceCardIndexRepository)
            : base(dynamicDataRepository,
            columnDescriptionNavigator,
            cardIndexFeaturesSwitch, "AccountsCorrespondenceCardIndexView")
        {
            // This source has no fixed grid Guid, unlike the account-bound sources.
            _accountsCorrespondenceCardIndexRepository = accountsCorrespondenceCardIndexRepository;
            // Until SetParams supplies a dictionary, Query returns an empty result.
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
                // The parameters are read once and reused, so the check below and the query use
                // the same object.
                var parameters = GetAccountsCorrespondenceParameters();

                // A missing or empty parameter dictionary produces no rows instead of a database
                // call without arguments.
                if (parameters == null)
                {
                    return Enumerable.Empty<AccountsCorrespondenceCardIndexDTO>().AsQueryable();
                }

                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                dynamicDataRepository.Parameters = _accountsCorrespondenceCardIndexRepository.GetSqlFunctionParameters(parameters);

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

            // The dictionary is stored before FireQueryChanged so the requery it triggers already
            // sees the new parameters.
            _parameters = dictParams;
            FireQueryChanged();
        }

        /// <summary>
        /// Gets the data table using the parameters of the accounts correspondence.
        /// </summary>
        public override DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending)
        {
            // Export and other table reads use the same correspondence parameters as the grid,
            // passed as database parameters; unlike Query, this path has no empty-parameter check.
            return GetDataTable(columns, where, columnsToSort, columnsSortedDescending,
                _accountsCorrespondenceCardIndexRepository.GetSqlFunctionDbParameters(GetAccountsCorrespondenceParameters()));
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Gets the params.
        /// </summary>
        /// <returns>The parameters of the accounts correspondence, or null when none are set.</returns>
        protected AccountsCorrespondenceParameters GetAccountsCorrespondenceParameters()
        {
            // Null and empty dictionaries both mean "no parameters".
            if (_parameters == null || !_parameters.Any())
            {
                return null;
            }
            else
            {
                // A non-empty dictionary must hold the "Parameters" key with an
                // AccountsCorrespondenceParameters value; a missing key throws
                // KeyNotFoundException and another type throws InvalidCastException.
                return (AccountsCorrespondenceParameters)_parameters["Parameters"];
            }
        }

        #endregion Protected Methods

        #region Fields

        private readonly IAccountsCorrespondenceCardIndexRepository _accountsCorrespondenceCardIndexRepository;
        private IDictionary<string, object> _parameters;

        #endregion Fields
    }
}
