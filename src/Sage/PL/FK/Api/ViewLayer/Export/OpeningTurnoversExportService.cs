/*
 * Implements IOpeningTurnoversExportService with an empty class body.
 */
using Sage.PL.FK.Api.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Export
{
    public class OpeningTurnoversExportService : IOpeningTurnoversExportService
    {
    }
}
