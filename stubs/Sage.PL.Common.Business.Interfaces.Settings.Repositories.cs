// Stand-in for the host's Sage.PL.Common.Business.Interfaces.Settings.Repositories contracts.
namespace Sage.PL.Common.Business.Interfaces.Settings.Repositories
{
    public interface IDefaultContractorParameters
    {
    }

    public interface ITaxPayerSettingsRepository
    {
    }

    public interface IWorkParametersRepository
    {
    }
}
