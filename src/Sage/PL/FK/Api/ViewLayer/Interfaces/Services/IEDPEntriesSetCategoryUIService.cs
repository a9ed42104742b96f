/*
 * Declares a call that shows a category view for accounting record ids and returns a bool.
 */
using System.Collections.Generic;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IEDPEntriesSetCategoryUIService
    {
        bool ShowEDPEntriesSetCategoryView(List<int> accountingRecordsId);
    }
}
