using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Sage.PL.App.Interfaces;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the accounting records list: its SQL function parameters, the parameters and
    /// the BO and OR rows kept for each list, and the rows of the list that the grid's WHERE
    /// fragment selects (run as given).
    /// </summary>
    public class AccountingRecordsCardIndexRepository : IAccountingRecordsCardIndexRepository
    {
        private readonly IAccountingRecordsCardIndexFilterManager _filterManager;
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountingRecordsCardIndexRepository(IAccountingRecordsCardIndexFilterManager filterManager, IConnectionStringProvider connectionStringProvider)
        {
            _filterManager = filterManager;
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The SQL function parameters from the parameters kept for the owner's list.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement owner)
        {
            return _filterManager.GetSqlFunctionParameters(owner);
        }

        public IEnumerable<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            var sql = "SELECT * FROM AccountingRecords WHERE " + ListRecordsCondition(_filterManager, request.RequestOwner, out var parameters)
                + " AND (" + request.Subquery + ")";
            using var db = new FKDbContext(_connectionStringProvider);
            return db.AccountingRecords.FromSqlRaw(sql, parameters)
                .Select(r => r.Id)
                .ToList();
        }

        /// <summary>
        /// The rows of the owner's list are its records and the BO and OR rows filled for it; an
        /// empty fragment selects them all.
        /// </summary>
        public IEnumerable<long> ReadIdsFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            var sql = "SELECT Id AS Value FROM (SELECT Id, YearId, Source, Account, NULL AS Document, DebitAmount, CreditAmount FROM AccountingRecords"
                + " WHERE " + ListRecordsCondition(_filterManager, request.RequestOwner, out var parameters)
                + " UNION ALL SELECT Id, YearId, NULL, Account, Document, DebitAmount, CreditAmount FROM AccountingRecordBOORComponents WHERE Uid = {0})"
                + (string.IsNullOrWhiteSpace(request.Subquery) ? string.Empty : " WHERE " + request.Subquery);
            using var db = new FKDbContext(_connectionStringProvider);
            return db.Database.SqlQueryRaw<long>(sql, parameters.Prepend(request.RequestOwner?.UniqueId).ToArray()).ToList();
        }

        /// <summary>
        /// The condition on AccountingRecords that keeps the records of the owner's list, with its
        /// SQL parameters: those dated within the period of the list's parameters, and those of the
        /// buffer only when the list takes the buffer in; every record when the owner has no list
        /// parameters.
        /// </summary>
        internal static string ListRecordsCondition(IAccountingRecordsCardIndexFilterManager filterManager, IUniqueElement owner, out object[] sqlParameters)
        {
            var parameters = filterManager.GetSqlFunctionParameters(owner);
            if (parameters.Count == 0)
            {
                sqlParameters = new object[0];
                return "1 = 1";
            }

            sqlParameters = new object[]
            {
                new SqliteParameter("@PeriodFrom", parameters["PeriodFrom"]),
                new SqliteParameter("@PeriodToNextDay", ((DateTime)parameters["PeriodTo"]).AddDays(1)),
                new SqliteParameter("@Buffer", parameters["Buffer"]),
            };
            return "OperationDate >= @PeriodFrom AND OperationDate < @PeriodToNextDay AND (@Buffer OR IFNULL(Source, '') NOT LIKE 'b%')";
        }

        /// <summary>
        /// True when the parameters were new or changed for their Uid; false when they carry no Uid
        /// or were kept already.
        /// </summary>
        public bool UpdateAccountingRecordParametersSettings(XDocument parameters)
        {
            var root = parameters.Root;
            var uid = (string)root.Element("Uid");
            if (string.IsNullOrEmpty(uid))
            {
                return false;
            }

            using var db = new FKDbContext(_connectionStringProvider);
            var settings = db.AccountingRecordParametersSettings.Find(uid);
            if (settings == null)
            {
                settings = new AccountingRecordParametersSettings { Uid = uid };
                db.AccountingRecordParametersSettings.Add(settings);
            }

            settings.Account = (string)root.Element("Account") ?? string.Empty;
            settings.PeriodFrom = (DateTime)root.Element("PeriodFrom");
            settings.PeriodTo = (DateTime)root.Element("PeriodTo");
            settings.AmountFrom = (decimal)root.Element("AmountFrom");
            settings.AmountTo = (decimal)root.Element("AmountTo");
            settings.Buffer = (bool)root.Element("Buffer");
            settings.AddAmountsAccountedForFinancialResultAccount = (bool)root.Element("AddAmountsAccountedForFinancialResultAccount");
            return db.SaveChanges() > 0;
        }

        /// <summary>
        /// BO and OR stand at the start of a year, so the list gets those of the years that begin
        /// within its period: for each account of the parameters a BO row and an OR row unless its
        /// amounts are zero, with ids -1, -2, ... by year and account. Rows filled for the list
        /// before are replaced.
        /// </summary>
        public void FillAccountingRecordsBOORComponentsBO(XDocument parameters)
        {
            var root = parameters.Root;
            var uid = (string)root.Element("Uid");
            var periodFrom = (DateTime)root.Element("PeriodFrom");
            var periodTo = (DateTime)root.Element("PeriodTo");
            var accounts = AccountsPattern((string)root.Element("Account"));

            using var db = new FKDbContext(_connectionStringProvider);
            var yearIds = db.AccountingYears.Where(y => y.DateFrom >= periodFrom && y.DateFrom <= periodTo).Select(y => y.Id).ToList();
            var components = db.AccountsBOOR.AsNoTracking()
                .Where(a => yearIds.Contains(a.YearId))
                .AsEnumerable()
                .Where(a => accounts.IsMatch(a.Account))
                .OrderBy(a => a.YearId).ThenBy(a => a.Account)
                .SelectMany(a => new[]
                {
                    new AccountingRecordBOORComponent { YearId = a.YearId, Account = a.Account, Document = "BO", DebitAmount = a.BODebit, CreditAmount = a.BOCredit },
                    new AccountingRecordBOORComponent { YearId = a.YearId, Account = a.Account, Document = "OR", DebitAmount = a.ORDebit, CreditAmount = a.ORCredit }
                })
                .Where(c => c.DebitAmount != 0 || c.CreditAmount != 0)
                .ToList();
            for (var i = 0; i < components.Count; i++)
            {
                components[i].Uid = uid;
                components[i].Id = -(i + 1);
            }

            db.AccountingRecordBOORComponents.Where(c => c.Uid == uid).ExecuteDelete();
            db.AccountingRecordBOORComponents.AddRange(components);
            db.SaveChanges();
        }

        /// <summary>
        /// The accounts of the parameters: ';'-separated, '*' standing for any text and '?' for one
        /// character; none takes every account.
        /// </summary>
        private static Regex AccountsPattern(string account)
        {
            var masks = (account ?? string.Empty).Split(';').Select(x => x.Trim()).Where(x => x.Length > 0)
                .Select(x => Regex.Escape(x).Replace(@"\*", ".*").Replace(@"\?", "."))
                .ToList();
            return new Regex(masks.Count == 0 ? ".*" : "^(" + string.Join("|", masks) + ")$");
        }
    }
}
