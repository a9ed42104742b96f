using System;

namespace Sage.PL.FK.Api.Interfaces
{
    /// <summary>
    /// Data programu: bieżący rok obrachunkowy i data księgowania.
    /// </summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();

        DateTime? GetCurrentPostingDate();
    }
}
