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
    /// The source of data for the Accounting Records Card Index.
    /// </summary>
    public class AccountingRecordsCardIndexQueryableSource : CardIndexQueryableSource<AccountingRecordsCardIndexDTO>,
        IUniqueQueryableSource<AccountingRecordsCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountingRecordsCardIndexQueryableSource"/> class.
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
        /// <param name="recordsCardIndexRepository">
        /// The repository of Accounting Records Card Index.
        /// </param>
        public AccountingRecordsCardIndexQueryableSource(
                                                    IDynamicDataRepository dynamicDataRepository,
                                                    IColumnDescriptionNavigator columnDescriptionNavigator,
                                                    ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
                                                    IAccountingRecordsCardIndexRepository recordsCardIndexRepository)
            : base(dynamicDataRepository,
                    columnDescriptionNavigator,
                    cardIndexFeaturesSwitch, "AccountingRecordsCardIndexView",new Guid("4acad4a5-7ca9-4c92-ba5c-f0a34223377a"))
        {
            this.recordsCardIndexRepository = recordsCardIndexRepository;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// the accounting account unique id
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
        public override IQueryable Query
        {
            get
            {
                // Without a selected account there is nothing to query, so the grid gets no query
                // at all rather than an empty one.
                if (UniqueId == null)
                {
                    return null;
                }

                return Query2;
            }
        }

        /// <summary>
        /// Gets the query2.
        /// </summary>
        /// <value>The query2.</value>
        private IQueryable Query2
        {
            get
            {
                // Table, schema and parameters are assigned on each read because the dynamic data
                // repository is shared state that other calls can overwrite.
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // The parameters depend on UniqueId, which the Query getter has already checked
                // for null.
                dynamicDataRepository.Parameters = recordsCardIndexRepository.GetSqlFunctionParameters(this);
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
            // useQuery2 is stored but Query does not consult it.
            useQuery2 = FilterString != null;

            // UniqueId is null while the layout is being loaded, so the parameters are not
            // computed during layout setup; the query is still refreshed below.
            if (UniqueId != null)
            {
                // UniqueId jest null przy wczytywaniu layoutu. Więc przy ustawianiu layoutu parametrów zapytania nie wylicza. 
                dynamicDataRepository.Parameters = recordsCardIndexRepository.GetSqlFunctionParameters(this);
            }
            // Raised even when parameters were skipped, so listeners always learn that the filter
            // changed.
            FireQueryChanged();
        }

        #endregion Public Methods

        #region Fields

        private readonly IAccountingRecordsCardIndexRepository recordsCardIndexRepository;
        private IDynamicDbBase context2;
        private bool useQuery2;

        #endregion Fields
    }
}
