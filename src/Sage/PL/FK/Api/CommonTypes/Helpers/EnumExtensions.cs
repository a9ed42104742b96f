using System;
using System.ComponentModel;
using System.Reflection;

namespace Sage.PL.FK.Api.CommonTypes.Helpers
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Opis wartości z jej atrybutu Description; bez niego nazwa wartości.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
