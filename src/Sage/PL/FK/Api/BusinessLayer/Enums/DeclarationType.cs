using System.ComponentModel;

namespace Sage.PL.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Rodzaj deklaracji; opis to początek nazwy jej wzorca.
    /// </summary>
    public enum DeclarationType
    {
        [Description("Deklaracja VAT-7")]
        VAT7,

        [Description("Deklaracja VAT-7K")]
        VAT7K,

        [Description("Deklaracja VAT-7D")]
        VAT7D,

        [Description("Deklaracja PIT-4R")]
        PIT4R,

        [Description("Deklaracja VAT-UE")]
        VATUE,
    }
}
