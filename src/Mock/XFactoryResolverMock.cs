using System;
using Sage.PL.Common.Metadata.API.Interfaces;

namespace Sage.PL.FK.Api.Module.Mock
{
    /// <summary>
    /// Temporary mock. XFactory should be created to inject it right way.
    /// </summary>
    public class XFactoryResolverMock : IXFactoryResolver
    {
        /// <summary>
        /// Any call throws NotImplementedException, so nothing may resolve a factory through this
        /// class.
        /// </summary>
        public object GetXFactory()
        {
            throw new NotImplementedException();
        }
    }
}
