/*
 * Class implementing IInvoiceStatusService; its body declares no members.
 */
using Symfonia.PL.Common.eArchive.API.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Services.eArchive
{
    public class InvoiceStatusService : IInvoiceStatusService
    {
    }
}
