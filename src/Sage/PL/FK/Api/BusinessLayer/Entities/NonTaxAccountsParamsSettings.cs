/*
 * Holds an Id, three option flags and a period text as settable properties, with no logic or
 * checks.
 */
namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Zapisane ustawienia parametrów zestawienia kont niepodatkowych.
    /// </summary>
    public class NonTaxAccountsParamsSettings
    {
        public int Id { get; set; }

        public bool IncludeBuffer { get; set; }

        public bool IncludeFinancialResults { get; set; }

        public bool PeriodIncreasing { get; set; }

        /// <summary>
        /// Period is free text; nothing here checks its format, so readers must parse it
        /// defensively.
        /// </summary>
        public string Period { get; set; }
    }
}
