using System;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// The source of data for the Accounts Markers Card Index.
    /// </summary>
    public class AccountsMarkersCardIndexQueryableSource : CardIndexQueryableSource<AccountsMarkersCardIndexDTO>,
        IUniqueQueryableSource<AccountsMarkersCardIndexDTO>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsMarkersCardIndexQueryableSource"/> class.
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
        public AccountsMarkersCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            IAccountingRecordsCardIndexRepository recordsCardIndexRepository)
            : base(dynamicDataRepository,
            columnDescriptionNavigator,
            cardIndexFeaturesSwitch, "AccountMarkersCardIndexView",
            new Guid("4acad4a5-7ca9-4c92-ba5c-f0a34223377a"))
        {
        }

        #endregion Constructors

        /// <summary>
        /// UniqueId is only stored here; none of this class's own code reads it.
        /// </summary>
        public string UniqueId { get; set; }
    }
}
