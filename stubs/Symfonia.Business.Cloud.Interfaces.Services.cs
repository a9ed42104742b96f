// Stand-in for the host's Symfonia.Business.Cloud.Interfaces.Services contracts.
namespace Symfonia.Business.Cloud.Interfaces.Services
{
    public interface IAutoPostingService
    {
    }

    public interface ICloudDocumentXmlMappingService
    {
    }

    public interface ICurrentFinancialYearProvider
    {
    }

    public interface IKSeFAmsExportContext
    {
    }

    public interface IKSeFBookingTemplateService
    {
    }

    public interface IKSeFCardIndexCloudSynchronizationService
    {
    }

    public interface IKSeFDefaultLoadParameters
    {
    }

    public interface IKSeFImportSettingsProvider
    {
    }

    public interface IKSeFInvoiceAmsDataProvider
    {
    }

    public interface IKSeFInvoiceBookingTemplateAssignmentService
    {
    }

    public interface IKSeFInvoicesExportToAmsFileService
    {
    }

    public interface IKSeFInvoicesImportToBufferService
    {
    }
}
