/*
 * Declares two EU export limits dialogs. One works on a caller's list passed by ref, which the
 * implementation may replace; the other opens for a year.
 */
using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IEUExportLimitsUIService
    {
        MessageResult ShowDialog(ref IList<EUExportLimit> source, string applyButtonContent);

        MessageResult ShowDialog(int year);
    }
}
