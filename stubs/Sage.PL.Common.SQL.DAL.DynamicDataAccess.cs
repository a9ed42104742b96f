// Stand-in for the host's dynamic data access (Sage.PL.Common.SQL.DAL.DynamicDataAccess): the
// function classes the grids' server-mode queries translate, set once for the process, and the
// server-mode source of a list.
using System;

namespace Sage.PL.Common.SQL.DAL.DynamicDataAccess
{
    public static class EntityFrameworkCompatibilityHelper
    {
        public static Type EntityFunctionsType { get; set; }

        public static Type SqlFunctionsType { get; set; }
    }

    public interface IServerModeQueryableSource
    {
    }
}
