/*
 * Reads and saves the JPK_KR_PD settings of one accounting year. A stored JpkKrPdSettings row is
 * found by primary key with args.ObjectId. Read copies the row's unit type and its balance and
 * profit and loss arrangements into a JPK_KR_PD_Settings DTO made by the metadata factory, then
 * returns the DTO's XML. Save parses args.Data into the same DTO and copies those three values
 * back onto the row. When no row is found, Save adds one with YearId set from ObjectId. Each call
 * opens and disposes its own FKDbContext.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;

namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów JPK_KR_PD: parametry roku obrachunkowego o id ObjectId.
    /// </summary>
    public class JPK_KR_PD_SettingsDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IConnectionStringProvider _connectionStringProvider;

        public JPK_KR_PD_SettingsDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IConnectionStringProvider connectionStringProvider)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _connectionStringProvider = connectionStringProvider;
        }

        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "JPK_KR_PD_Settings".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// The year's settings; no data for a year that has none yet.
        /// </summary>
        public OperationResult Read(ExecuteOperationArgs args)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // A null ObjectId is looked up as key 0. When Find returns nothing, the result below
            // is an empty OperationResult, not a DTO with default values.
            var stored = db.JpkKrPdSettings.Find(args.ObjectId ?? 0);
            if (stored == null)
            {
                return new OperationResult();
            }

            var settings = _metadataDTOFactory.Create<JPK_KR_PD_Settings>("JPK_KR_PD_Settings", true);
            settings.UnitType.Value = stored.UnitType;
            settings.BalanceArrangement.Value = stored.BalanceArrangement;
            settings.ProfitAndLossArrangement.Value = stored.ProfitAndLossArrangement;
            // Only the three copied fields come from the row; the rest of the DTO is whatever the
            // factory produced.
            return new OperationResult { Data = settings.Xml };
        }

        /// <summary>
        /// Stores the confirmed settings as the year's.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            // The incoming data is parsed before the context is opened, so a failure while parsing
            // occurs without any database work.
            var settings = _metadataDTOFactory.CreateFromData<JPK_KR_PD_Settings>(args.Data);
            using var db = new FKDbContext(_connectionStringProvider);
            // A missing row is added with YearId taken from ObjectId, or 0 when it is null.
            // SaveChanges then inserts it with the three values set below.
            var stored = db.JpkKrPdSettings.Find(args.ObjectId ?? 0) ?? db.JpkKrPdSettings.Add(new JpkKrPdSettings { YearId = args.ObjectId ?? 0 }).Entity;
            stored.UnitType = settings.UnitType.Value;
            stored.BalanceArrangement = settings.BalanceArrangement.Value;
            stored.ProfitAndLossArrangement = settings.ProfitAndLossArrangement.Value;
            db.SaveChanges();
            return new OperationResult();
        }
    }
}
