using Sage.PL.FK.Api.Interfaces.Enums;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Znacznik JPK_KR_PD ze słownika znaczników; bez rodzaju jednostki dotyczy każdej.
    /// </summary>
    public class AccountJpkMarkerDTO
    {
        public int Id { get; set; }

        public string Shortcut { get; set; }

        public string Description { get; set; }

        public JpkMarkerType MarkerType { get; set; }

        public JPK_KR_PD_UnitType? UnitType { get; set; }
    }
}
