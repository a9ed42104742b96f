// Stand-in for Prism's container abstractions (Prism.Ioc), which no registry here serves.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry Register<TFrom, TTo>(string name) where TTo : TFrom;

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }

    public interface IContainerProvider
    {
    }
}
