using System;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the Accounting Turnovers Card Index.
    /// </summary>
    public class AccountingTurnoversCardIndexQueryableSource : CardIndexQueryableSource<AccountingTurnoversCardIndexDTO>,
        IUniqueQueryableSource<AccountingTurnoversCardIndexDTO>
    {
         #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountingTurnoversCardIndexQueryableSource"/> class.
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
        /// The manager providing a query filter string for accounting turnovers card index queryable source.
        /// </param>
        public AccountingTurnoversCardIndexQueryableSource(
                                                IDynamicDataRepository dynamicDataRepository,
                                                IColumnDescriptionNavigator columnDescriptionNavigator,
                                                ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                IAccountingTurnoversCardIndexFilterManager filterManager)
            : base(dynamicDataRepository,
            columnDescriptionNavigator,
            cardIndexFeaturesSwitch, "AccountingTurnoversCardIndexView", new Guid("ff079060-6879-416a-a323-2a85449ab7bb"))
        {
            this.filterManager = filterManager;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// the accounting accounting turnovers unique id
        /// </summary>
        public string UniqueId { get; set; }

        #endregion Properties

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
        public override IQueryable Query => Query2;

        /// <summary>
        /// The repository is shared mutable state, so the table, schema and parameters are set
        /// again on every read, right before GetDynamicDb, instead of trusting values left by an
        /// earlier call.
        /// </summary>
        private IQueryable Query2
        {
            get
            {
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // Parameters are computed from this source, so they reflect whatever UniqueId and
                // filter settings hold at the moment the grid asks for the query.
                dynamicDataRepository.Parameters = filterManager.GetSqlFunctionParameters(this);
                // A new dynamic context is created on each read and kept in context2, replacing
                // the previous one.
                context2 = dynamicDataRepository.GetDynamicDb();
                return context2.GetIQuerable();
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Called when the filter string changed.
        /// </summary>
        public override void OnFilterStringChanged()
        {
            base.OnFilterStringChanged();
            // useQuery2 is set here but Query never reads it; the query is always built through
            // Query2.
            useQuery2 = FilterString != null;

            // Parameters are refreshed before FireQueryChanged so the requery triggered by the
            // event already sees the new values.
            dynamicDataRepository.Parameters = filterManager.GetSqlFunctionParameters(this);

            FireQueryChanged();
        }

        #endregion Public Methods

        #region Fields

        /// <summary>
        /// Filter manager that turns this source's state into the SQL function parameters.
        /// </summary>
        private readonly IAccountingTurnoversCardIndexFilterManager filterManager;
        private IDynamicDbBase context2;
        private bool useQuery2;

        #endregion Fields
    }
}
