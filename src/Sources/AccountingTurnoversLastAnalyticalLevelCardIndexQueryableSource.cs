using System;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the Accounting Turnovers Last Analytical Level Card Index.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexQueryableSource : CardIndexQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>,
        IUniqueQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountingTurnoversLastAnalyticalLevelCardIndexQueryableSource"/> class.
        /// </summary>
        /// <param name="dynamicDataRepository">
        /// An repository of dynamic data, for access to data.
        /// </param>
        /// <param name="columnDescriptionNavigator">
        /// The column description navigator.
        /// </param>
        /// <param name="cardIndexFeaturesSwitch">
        /// The card index features switch.
        /// </param>
        /// <param name="accountingTurnoversLastAnalyticalLevelCardIndexRepository">
        /// The repository of Card Index of Accounting Turnovers Last Analytical Level.
        /// </param>
        /// <param name="filterManager">
        /// The manager providing the query parameters for this card index.
        /// </param>
        public AccountingTurnoversLastAnalyticalLevelCardIndexQueryableSource(
                                                    IDynamicDataRepository dynamicDataRepository,
                                                    IColumnDescriptionNavigator columnDescriptionNavigator,
                                                    ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                    IAccountingTurnoversLastAnalyticalLevelCardIndexRepository accountingTurnoversLastAnalyticalLevelCardIndexRepository,
                                                    IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager filterManager)
            : base(dynamicDataRepository,
                   columnDescriptionNavigator,
                   cardIndexFeaturesSwitch, "AccountingTurnoversLastAnalyticalLevelCardIndexView", new Guid("ad6115b8-58d1-446b-9565-f2253bb8252b"))
        {
            _accountingTurnoversLastAnalyticalLevelCardIndexRepository = accountingTurnoversLastAnalyticalLevelCardIndexRepository;
            _filterManager = filterManager;
        }

        #endregion Constructors
        #region Properties
        /// <summary>
        /// the accounting accounting turnovers unique id
        /// </summary>
        public string UniqueId { get; set; }
        #endregion Properties

        #region Properties

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>The query.</value>
        public override IQueryable Query => Query2;

        /// <summary>
        /// The SQL function has Serial in its definition, so at least one parameter must reach its
        /// where clause; with none, an empty in-memory query is returned instead of calling the
        /// database.
        /// </summary>
        private IQueryable Query2
        {
            get
            {
                // w definicji funkcji jest ustawiony Serial, wiec musimy podac przynajmniej jeden parametr, ktory bedzie w where
                var parameters = _filterManager.GetSqlFunctionParameters(this);
                // Both null and an empty parameter set count as "no parameters" and produce no
                // rows.
                if (parameters == null || !parameters.Any())
                {
                    // The empty queryable has the DTO element type, so the grid can still bind
                    // columns while showing zero rows.
                    return Enumerable.Empty<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>().AsQueryable();
                }

                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // The parameters already checked above are reused here rather than fetched again,
                // so the check and the query always agree.
                dynamicDataRepository.Parameters = parameters;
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

            // Skipped while UniqueId is null, as during layout loading; the Query getter still
            // handles the empty-parameter case on its own.
            if (UniqueId != null)
            {
                dynamicDataRepository.Parameters = _filterManager.GetSqlFunctionParameters(this);
            }

            // Raised even when UniqueId is null, so the grid always requeries after a filter
            // change.
            FireQueryChanged();
        }
        #endregion Public Methods

        #region Fields

        /// <summary>
        /// The repository is kept but the shown code never reads it; parameters come from the
        /// filter manager.
        /// </summary>
        private readonly IAccountingTurnoversLastAnalyticalLevelCardIndexRepository _accountingTurnoversLastAnalyticalLevelCardIndexRepository;
        private readonly IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager _filterManager;
        private IDynamicDbBase context2;
        #endregion Fields
    }
}
