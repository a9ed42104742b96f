// Stand-in for the host's settings repositories
// (Sage.PL.Common.Business.Interfaces.Settings.Repositories).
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
