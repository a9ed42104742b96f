// Stand-in for the host shell's lifetime management (Sage.PL.Common.Application.LifetimeManagement):
// a mediator that tells the lifetime managers tied to it to drop their instances.
using System;
using Unity.Lifetime;

namespace Sage.PL.Common.Application.LifetimeManagement
{
    public abstract class LifetimeControlMediator
    {
        public event EventHandler InstancesUnloading;

        protected void UnloadCurrentInstances()
        {
            InstancesUnloading?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Keeps one instance until its mediator unloads the current instances.
    /// </summary>
    public class ExplicitLifetimeManager : LifetimeManager, ITypeLifetimeManager, IFactoryLifetimeManager
    {
        private readonly LifetimeControlMediator _mediator;
        private object _value = NoValue;

        public ExplicitLifetimeManager(LifetimeControlMediator mediator)
        {
            _mediator = mediator;
            _mediator.InstancesUnloading += (s, e) => RemoveValue();
        }

        public override object GetValue(ILifetimeContainer container = null)
        {
            return _value;
        }

        public override void SetValue(object newValue, ILifetimeContainer container = null)
        {
            _value = newValue;
        }

        public override void RemoveValue(ILifetimeContainer container = null)
        {
            _value = NoValue;
        }

        protected override LifetimeManager OnCreateLifetimeManager()
        {
            return new ExplicitLifetimeManager(_mediator);
        }
    }
}
