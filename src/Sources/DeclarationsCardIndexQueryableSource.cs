using System;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the Declarations Card Index.
    /// </summary>
    public class DeclarationsCardIndexQueryableSource : CardIndexQueryableSource<DeclarationsCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeclarationsCardIndexQueryableSource"/> class.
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
        public DeclarationsCardIndexQueryableSource(
                                                    IDynamicDataRepository dynamicDataRepository,
                                                    IColumnDescriptionNavigator columnDescriptionNavigator,
                                                    ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository,
                    columnDescriptionNavigator,
                    cardIndexFeaturesSwitch, "DeclarationsCardIndexView",
                    new Guid("1433405a-8c96-4c9c-a0a1-d7e7db415159"))
        {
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
                // Without a filter the base class query is used; only while a filter string is set
                // does the grid read through Query2.
                if (!useQuery2)
                {
                    return base.Query;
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
                // The dynamic context is created once and cached, so later filter changes reuse
                // it; unlike the other sources, no schema or parameters are set.
                if (context2 == null)
                {
                    dynamicDataRepository.DataClassName = gridDescription.TableName;
                    context2 = dynamicDataRepository.GetDynamicDb();
                }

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
            // A null filter string switches back to the base query; any non-null value, even an
            // empty one, switches to Query2.
            bool isFilter = FilterString != null;
            // The query is raised only when the mode actually flips, so changing one filter to
            // another does not trigger an extra requery from here.
            if (useQuery2 != isFilter)
            {
                useQuery2 = isFilter;
                FireQueryChanged();
            }
        }

        #endregion Public Methods

        #region Fields

        private IDynamicDbBase context2;
        private bool useQuery2;

        #endregion Fields
    }
}
