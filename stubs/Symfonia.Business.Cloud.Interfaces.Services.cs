// Stand-in for the host's cloud services (Symfonia.Business.Cloud.Interfaces.Services): KSeF
// invoices, their booking templates and automatic posting, which the cloud part of the host runs.
namespace Symfonia.Business.Cloud.Interfaces.Services
{
    public interface IAutoPostingService
    {
        bool IsServiceAvailable { get; }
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
