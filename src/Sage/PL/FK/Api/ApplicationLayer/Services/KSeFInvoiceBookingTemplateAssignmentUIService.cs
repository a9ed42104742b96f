using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class KSeFInvoiceBookingTemplateAssignmentUIService : IKSeFInvoiceBookingTemplateAssignmentUIService
    {
    }
}
