/*
 * One feature assigned to one record; FeaturesChanger adds a row only where that pair has none.
 */
namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Cecha nadana zapisowi.
    /// </summary>
    public class AccountingRecordFeature
    {
        public int Id { get; set; }

        public long AccountingRecordId { get; set; }

        public int FeatureId { get; set; }
    }
}
