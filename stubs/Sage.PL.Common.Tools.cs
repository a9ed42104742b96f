// Stand-in for the host's Sage.PL.Common.Tools contracts.
namespace Sage.PL.Common.Tools
{
    public class AutoMapperRegistrar
    {
    }

    public class CurrentProgramDateOperator
    {
    }

    public interface IAppSettingsProvider
    {
    }

    public interface IFluentValidationRegistrationService
    {
    }

    public interface ISynchronizationContextHelper
    {
    }
}
