using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.App.Interfaces;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.DAL.Helpers
{
    /// <summary>
    /// Nadaje cechy zapisom listy wybranym warunkiem WHERE siatki. Cech "Tylko dla bufora" nie
    /// nadaje zapisom z ksiąg.
    /// </summary>
    public class FeaturesChanger : IDisposable
    {
        private readonly FKDbContext _db;
        private readonly IAccountingRecordsCardIndexFilterManager _filterManager;
        private List<AccountingRecord> _records = new List<AccountingRecord>();

        public FeaturesChanger(IConnectionStringProvider connectionStringProvider, IAccountingRecordsCardIndexFilterManager filterManager)
        {
            _db = new FKDbContext(connectionStringProvider);
            _filterManager = filterManager;
        }

        /// <summary>
        /// Reads the records of the owner's list that the filter selects; the filter is the grid's
        /// WHERE fragment, run as given.
        /// </summary>
        public void Prepare4Changes(string filter, IUniqueElement owner)
        {
            var sql = "SELECT * FROM AccountingRecords WHERE " + AccountingRecordsCardIndexRepository.ListRecordsCondition(_filterManager, owner, out var parameters)
                + (string.IsNullOrWhiteSpace(filter) ? string.Empty : " AND (" + filter + ")");
            _records = _db.AccountingRecords.FromSqlRaw(sql, parameters).AsNoTracking().ToList();
        }

        /// <summary>
        /// True when a prepared record comes from the books and a chosen feature is buffer-only.
        /// </summary>
        public bool CheckKsiegiOnFeatures(int[] featureIds)
        {
            return _records.Any(IsBook) && BufferOnly(featureIds).Any();
        }

        public void AssignFeatures(int[] featureIds)
        {
            var bufferOnly = BufferOnly(featureIds);
            foreach (var record in _records)
            {
                foreach (var featureId in featureIds.Distinct())
                {
                    if (IsBook(record) && bufferOnly.Contains(featureId))
                    {
                        continue;
                    }

                    if (!_db.AccountingRecordFeatures.Any(f => f.AccountingRecordId == record.Id && f.FeatureId == featureId))
                    {
                        _db.AccountingRecordFeatures.Add(new AccountingRecordFeature { AccountingRecordId = record.Id, FeatureId = featureId });
                    }
                }
            }

            _db.SaveChanges();
        }

        public void Dispose()
        {
            _db.Dispose();
        }

        private List<int> BufferOnly(int[] featureIds)
        {
            return _db.Features.Where(f => featureIds.Contains(f.Id) && f.OnlyForBuffer).Select(f => f.Id).ToList();
        }

        private static bool IsBook(AccountingRecord record)
        {
            return record.Source != null && record.Source.ToLower().StartsWith("k");
        }
    }
}
