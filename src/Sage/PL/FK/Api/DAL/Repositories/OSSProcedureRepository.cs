using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Dokumenty procedury OSS i zapisane wyliczenia ich danych szczegółowych.
    /// </summary>
    public class OSSProcedureRepository : IOSSProcedureRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public OSSProcedureRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The documents dated from dateFrom up to, not including, dateTo, from the books and, when
        /// includeBuffer is set, from the buffer, as detailed rows not yet converted to euro.
        /// </summary>
        public List<OSSDetailedDataDTO> ReadDocuments(DateTime dateFrom, DateTime dateTo, bool includeBuffer)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.OSSDocuments.AsNoTracking()
                .Where(d => d.Date >= dateFrom && d.Date < dateTo && (includeBuffer || !d.InBuffer))
                .OrderBy(d => d.Id)
                .Select(d => new OSSDetailedDataDTO
                {
                    DocumentNumber = d.DocumentNumber,
                    Country = d.Country,
                    Currency = d.Currency,
                    VatRate = d.VatRate,
                    NetAmount = d.NetAmount,
                    VatAmount = d.VatAmount,
                })
                .ToList();
        }

        /// <summary>
        /// Stores the rows as the calculation guid, replacing what it held.
        /// </summary>
        public void SaveDetailedData(Guid guid, IEnumerable<OSSDetailedDataDTO> rows)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            db.OSSDetailedData.RemoveRange(db.OSSDetailedData.Where(r => r.Guid == guid));
            db.OSSDetailedData.AddRange(rows);
            db.SaveChanges();
        }

        public List<OSSDetailedDataDTO> ReadDetailedData(Guid guid)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.OSSDetailedData.AsNoTracking().Where(r => r.Guid == guid).OrderBy(r => r.Id).ToList();
        }
    }
}
