using System.ComponentModel;

namespace Sage.PL.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Stan e-dokumentu deklaracji (e-deklaracji lub JPK), od przygotowania do pobrania UPO.
    /// </summary>
    public enum DeclarationEStatus
    {
        [Description("w przygotowaniu")]
        State_400_Construction = 400,

        [Description("podpisana")]
        State_402_Signed = 402,

        [Description("wysłana")]
        State_403_Sent = 403,

        [Description("potwierdzona (pobrane UPO)")]
        State_404_DocumentConfirmationStorage = 404,
    }
}
