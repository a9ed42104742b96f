// Stand-in for the host shell's application layer (Sage.PL.Common.Application): the scope of a
// module's initialization, card-index navigators and the shell's way of registering types.
using System;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Marks the module whose initialization is running until the scope is disposed.
    /// </summary>
    public sealed class ModuleInitializeScope : IDisposable
    {
        private readonly IModule _previous;

        public ModuleInitializeScope(IModule module)
        {
            _previous = Current;
            Current = module;
        }

        public static IModule Current { get; private set; }

        public void Dispose()
        {
            Current = _previous;
        }
    }

    public class CardIndexNavigator<T> : ICardIndexNavigator<T>
    {
    }

    /// <summary>
    /// The shell's registrations: a type mapping, transient unless a lifetime is given, and a
    /// registration check that can be called from any thread.
    /// </summary>
    public static class CommonRegistration
    {
        public static IUnityContainer RegisterTypeWithOurPolicy<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType<TFrom, TTo>(injectionMembers);
        }

        public static IUnityContainer RegisterTypeWithOurPolicy<TFrom, TTo>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
        {
            return container.RegisterType<TFrom, TTo>(lifetimeManager, injectionMembers);
        }

        public static IContainerRegistry RegisterTypeWithOurPolicy<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            return containerRegistry.Register<TFrom, TTo>();
        }

        public static IContainerRegistry RegisterTypeWithOurPolicy<TFrom, TTo>(this IContainerRegistry containerRegistry, string name) where TTo : TFrom
        {
            return containerRegistry.Register<TFrom, TTo>(name);
        }

        public static bool ThreadSafeIsRegistered<T>(this IUnityContainer container)
        {
            lock (container)
            {
                return container.IsRegistered<T>();
            }
        }
    }

    public interface ICardIndexNavigator<T>
    {
    }
}
