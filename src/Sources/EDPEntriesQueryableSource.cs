/*
 * Serves EDP entries to a card index. It switches queries on the filter string: with no filter it
 * uses the base query. Once a filter string is set, it queries a dynamic database context built
 * from the grid's table name. A query-changed notification fires only when that choice flips.
 */
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using System;
using System.Linq;

namespace Sage.PL.FK.Api.Module.Sources
{
  public class EDPEntriesQueryableSource: CardIndexQueryableSource<EDPEntryCardIndexDTO>
  {
    IDynamicDbBase context2;

    public EDPEntriesQueryableSource(IDynamicDataRepository dynamicDataRepository, IColumnDescriptionNavigator columnDescriptionNavigator,
      ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
      : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "EdpEntriesCardIndexView", 
        new Guid("227CC52E-6744-4D5B-8E71-068283238B65") )
    {

    }

    /// <summary>
    /// Left empty and without a base call, so the base column preparation does not run for this
    /// source.
    /// </summary>
    protected override void PrepareColumnsDescriptions()
    {
    }

    bool useQuery2;

    public override IQueryable Query
    {
      get
      {
        if(!useQuery2)
          return base.Query;
        return Query2;
      }
    }

    IQueryable Query2
    {
      get
      {
        // The context is created on first use and then reused. DataClassName must be set before
        // GetDynamicDb is called.
        if (context2 == null)
        {
          dynamicDataRepository.DataClassName = gridDescription.TableName; 
          context2 = dynamicDataRepository.GetDynamicDb();
        }
        return context2.GetIQuerable();
      }
    }

    public override void OnFilterStringChanged()
    {
      base.OnFilterStringChanged();
      bool isFilter = FilterString != null;
      // Example: a null filter followed by "abc" flips useQuery2 to true and fires once. A later
      // "abcd" changes nothing, so it does not fire again.
      if(useQuery2 != isFilter)
      {
        useQuery2 = isFilter;
        FireQueryChanged();
      }
    }
  }
}
