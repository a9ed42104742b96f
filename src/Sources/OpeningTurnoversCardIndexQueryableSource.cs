/*
 * Supplies a card index grid with opening-turnover rows and appends computed summary rows for
 * synthetic accounts. The Query getter initializes the base source, points the shared dynamic data
 * repository at the grid's table and schema with SQL function parameters from the opening
 * turnovers repository, then loads the whole result. AddSummaryRows groups detail rows by the
 * account prefix before the first hyphen and adds one total row for each prefix that has no
 * synthetic row yet, naming it from the accounts plan for the current year.
 */
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;

namespace Sage.PL.FK.Api.Module.Sources
{
    /// <summary>
    /// Source for Card Index after Opening Turnovers Generation
    /// </summary>
    public class OpeningTurnoversCardIndexQueryableSource : CardIndexQueryableSource<OpeningTurnoversCardIndexDTO>
    {
        /// <summary>
        /// The base receives the view name and a fixed grid identifier; the accounts plan
        /// repository and date provider are kept only for naming summary rows.
        /// </summary>
        public OpeningTurnoversCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            IOpeningTurnoversCardIndexRepository openingTurnoversCardIndexRepository,
            IAccountsPlanRepository accountsPlanRepository,
            IDateProvider dateProvider) : base(dynamicDataRepository,
            columnDescriptionNavigator,
            cardIndexFeaturesSwitch,
            "OpeningTurnoversCardIndexView",
            new Guid("6A0703E2-5B83-4B07-98C4-96C82F12D9EB"),
            null,
            null)
        {
            _openingTurnoversCardIndexRepository = openingTurnoversCardIndexRepository;
            _accountsPlanRepository = accountsPlanRepository;
            _dateProvider = dateProvider;
        }

        public override IQueryable Query
        {
            get
            {
                // Initialize is called on every read, before gridDescription is used below.
                Initialize();

                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                // Table, schema and parameters are reassigned on each access because the dynamic
                // data repository is shared instance state.
                dynamicDataRepository.Parameters = _openingTurnoversCardIndexRepository.GetSqlFunctionParameters();

                IQueryable query = dynamicDataRepository.GetDynamicDb().GetIQuerable();
                return BuildQueryWithSummaryRows(query);
            }
        }

        private IQueryable<OpeningTurnoversCardIndexDTO> BuildQueryWithSummaryRows(IQueryable queryable)
        {
            if (queryable == null)
            {
                return Enumerable.Empty<OpeningTurnoversCardIndexDTO>().AsQueryable();
            }

            // The cast expects the dynamic query to yield OpeningTurnoversCardIndexDTO rows;
            // ToList runs the SQL here, so any filtering or paging a caller adds afterwards runs
            // in memory.
            List<OpeningTurnoversCardIndexDTO> rowsWithSummaries = AddSummaryRows(((IQueryable<OpeningTurnoversCardIndexDTO>)queryable).ToList());
            return rowsWithSummaries.AsQueryable();
        }

        private List<OpeningTurnoversCardIndexDTO> AddSummaryRows(IEnumerable<OpeningTurnoversCardIndexDTO> source)
        {
            List<OpeningTurnoversCardIndexDTO> result = source?.ToList() ?? new List<OpeningTurnoversCardIndexDTO>();

            // Synthetic rows already in the data are kept as they are, and their accounts,
            // compared case-insensitively, stop a second summary row from being generated.
            List<OpeningTurnoversCardIndexDTO> detailRows = result.Where(x => !x.IsSyntheticAccount).ToList();
            HashSet<string> existingSyntheticAccounts = new HashSet<string>(
                result
                    .Where(x => x.IsSyntheticAccount && !string.IsNullOrWhiteSpace(x.Account))
                    .Select(x => x.Account),
                StringComparer.OrdinalIgnoreCase);

            // Generated ids stay negative and below every loaded id. For ids 5 and 7, Min(0, 5) is
            // 0, so new rows get -1, -2; for ids -3 and 4 they get -4, -5.
            int nextGeneratedId = result.Count == 0 ? -1 : Math.Min(0, result.Min(x => x.Id)) - 1;
            List<OpeningTurnoversCardIndexDTO> syntheticRows = detailRows
                .Where(x => !string.IsNullOrWhiteSpace(x.Account))
                .GroupBy(x => GetSyntheticAccount(x.Account))
                .Where(g => !string.IsNullOrWhiteSpace(g.Key) && !existingSyntheticAccounts.Contains(g.Key))
                .Select(g =>
                {
                    // A summary row counts as a balance account only if every detail row in its
                    // group is one.
                    bool isBalanceAccount = g.All(x => x.IsBalanceAccount);

                    Tuple<decimal, decimal> amounts = CalculateAmounts(g);

                    return new OpeningTurnoversCardIndexDTO()
                    {
                        Id = nextGeneratedId--,
                        Account = g.Key,
                        IsSyntheticAccount = true,
                        IsBalanceAccount = isBalanceAccount,
                        AccountName = GetSyntheticAccountName(g.Key),
                        Debit = amounts.Item1,
                        Credit = amounts.Item2
                    };
                })
                .ToList();

            result.AddRange(syntheticRows);
            return result;
        }

        private static Tuple<decimal, decimal> CalculateAmounts(IEnumerable<OpeningTurnoversCardIndexDTO> rows)
        {
            decimal debit = rows.Sum(x => x.Debit);
            decimal credit = rows.Sum(x => x.Credit);
            return new Tuple<decimal, decimal>(debit, credit);
        }

        /// <summary>
        /// For "201-2-1" this returns "201"; for "201" or "-5" it returns null, and such groups are
        /// dropped by the key filter above.
        /// </summary>
        private static string GetSyntheticAccount(string account)
        {
            if (string.IsNullOrWhiteSpace(account))
            {
                return null;
            }

            int separatorIndex = account.IndexOf('-');
            if (separatorIndex <= 0)
            {
                return null;
            }

            return account.Substring(0, separatorIndex);
        }

        /// <summary>
        /// The name comes from the accounts plan for the current year id; a missing plan entry
        /// gives an empty name.
        /// </summary>
        private string GetSyntheticAccountName(string syntheticAccount)
        {
            if (string.IsNullOrWhiteSpace(syntheticAccount))
            {
                return string.Empty;
            }

            int year = _dateProvider.GetCurrentYearId();
            return _accountsPlanRepository.GetByYearAndAccountString(year, syntheticAccount)?.nazwa ?? string.Empty;
        }

        private readonly IOpeningTurnoversCardIndexRepository _openingTurnoversCardIndexRepository;
        private readonly IAccountsPlanRepository _accountsPlanRepository;
        private readonly IDateProvider _dateProvider;
    }
}
