using System;
using Sage.PL.FK.Api.Interfaces.Factories;

namespace Sage.PL.FK.Api.ApplicationLayer.Factories
{
    /// <summary>
    /// Factory that hands out whatever its delegate returns.
    /// </summary>
    public class Factory<T> : IFactory<T>
    {
        private readonly Func<T> _create;

        public Factory(Func<T> create)
        {
            _create = create;
        }

        public T Get()
        {
            return _create();
        }
    }
}
