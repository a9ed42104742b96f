using System;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the accounting turnovers per month Card Index.
    /// </summary>
    public class AccountingTurnoversPerMonthCardIndexQueryableSource : CardIndexQueryableSource<AccountingTurnoversPerMonthCardIndexDTO>,
        IUniqueQueryableSource<AccountingTurnoversPerMonthCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountingTurnoversPerMonthCardIndexQueryableSource"/> class.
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
        /// <param name="filterManager">
        /// The manager providing a query filter string for accounting turnovers per month card index queryable source.
        /// </param>
        public AccountingTurnoversPerMonthCardIndexQueryableSource(
                                                IDynamicDataRepository dynamicDataRepository,
                                                IColumnDescriptionNavigator columnDescriptionNavigator,
                                                ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                IAccountingTurnoversPerMonthCardIndexFilterManager filterManager)
            : base(dynamicDataRepository,
                   columnDescriptionNavigator,
            cardIndexFeaturesSwitch, "AccountingTurnoversPerMonthCardIndexView",new Guid("FEE5402E-D9F4-4DF5-B87C-1954584F25A9"))
        {
            this.filterManager = filterManager;
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Prepares the columns descriptions.
        /// </summary>
        protected override void PrepareColumnsDescriptions()
        {
        }

        #endregion Protected Methods

        #region Properties

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>The query.</value>
        public override IQueryable Query
        {
            get
            {
                // Without a selected account the grid gets no query at all, not an empty result.
                if (UniqueId == null)
                {
                    return null;
                }

                return Query2;
            }
        }

        /// <summary>
        /// The repository is shared, so table, schema and parameters are set right before
        /// GetDynamicDb on every read.
        /// </summary>
        private IQueryable Query2
        {
            get
            {
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // The parameters come from this source's current state, including UniqueId.
                dynamicDataRepository.Parameters = filterManager.GetSqlFunctionParameters(this);
                context2 = dynamicDataRepository.GetDynamicDb();
                return context2.GetIQuerable();
            }
        }
        /// <summary>
        /// the accounting turnovers per month unique id
        /// </summary>
        public string UniqueId { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Called when the filter string changed.
        /// </summary>
        public override void OnFilterStringChanged()
        {
            base.OnFilterStringChanged();

            // Unlike the records source, this is called even when UniqueId is null, so the filter
            // manager must cope with a source that has no account selected.
            dynamicDataRepository.Parameters = filterManager.GetSqlFunctionParameters(this);

            // The requery raised here goes through Query, which still returns null while UniqueId
            // is null.
            FireQueryChanged();
        }

        #endregion Public Methods

        #region Fields

        private readonly IAccountingTurnoversPerMonthCardIndexFilterManager filterManager;
        private IDynamicDbBase context2;

        #endregion Fields
    }
}
