using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    public class FKKSeFInvoicesImportUIService : IKSeFInvoicesImportUIService
    {
    }
}
