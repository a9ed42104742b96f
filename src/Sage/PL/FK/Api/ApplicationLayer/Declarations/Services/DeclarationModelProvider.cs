using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.Services
{
    /// <summary>
    /// Typy modeli deklaracji według klucza formularza i wersji.
    /// </summary>
    public class DeclarationModelProvider : IDeclarationModelProvider
    {
        private readonly Dictionary<string, Type> _models = new Dictionary<string, Type>();

        /// <summary>
        /// A key registered again takes the later model.
        /// </summary>
        public void RegisterDeclarationModel<T>(string key)
        {
            _models[key] = typeof(T);
        }
    }
}
