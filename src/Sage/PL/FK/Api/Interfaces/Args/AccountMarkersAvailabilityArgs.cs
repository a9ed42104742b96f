/*
 * Plain settable data: one account string plus three boolean flags, null and false until assigned.
 */
namespace Sage.PL.FK.Api.Interfaces.Args
{
    /// <summary>
    /// Konto sprawdzane przed nadaniem znaczników.
    /// </summary>
    public class AccountMarkersAvailabilityArgs
    {
        public string Account { get; set; }

        public bool LastLevel { get; set; }

        public bool IsDictionaryElement { get; set; }

        public bool HasDictionaryAncestor { get; set; }
    }
}
