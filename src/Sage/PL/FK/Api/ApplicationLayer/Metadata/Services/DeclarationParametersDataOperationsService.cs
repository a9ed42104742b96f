/*
 * Reads and saves the declaration parameters window data as the raw Data of a settings row. Each
 * call opens its own FKDbContext from the injected connection string provider and disposes it on
 * return. Read hands back the Data of the first row, or no data when the table is empty. Save
 * writes args.Data into that first row and adds a row when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.DAL.Entities;

namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów deklaracji.
    /// </summary>
    public class DeclarationParametersDataOperationsService : IDataOperationsService
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public DeclarationParametersDataOperationsService(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "DeclarationParameters".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// The parameters stored last; no data before the first are stored.
        /// </summary>
        public OperationResult Read(ExecuteOperationArgs args)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // The null-conditional turns an empty table into a result whose Data is null, not an
            // exception.
            return new OperationResult { Data = db.DeclarationParametersSettings.FirstOrDefault()?.Data };
        }

        /// <summary>
        /// Stores the confirmed parameters in place of those stored before.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // The query has no ordering, so it takes whichever row comes first. Save adds a row
            // only when none is found. The added entity is tracked, so the SaveChanges call below
            // inserts it together with its Data.
            var stored = db.DeclarationParametersSettings.FirstOrDefault() ?? db.DeclarationParametersSettings.Add(new DeclarationParametersSettings()).Entity;
            stored.Data = args.Data;
            db.SaveChanges();
            return new OperationResult();
        }
    }
}
