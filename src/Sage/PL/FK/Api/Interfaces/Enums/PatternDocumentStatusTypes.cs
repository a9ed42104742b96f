namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Stan dokumentu: niezatwierdzony (w buforze).
    /// </summary>
    public enum PatternDocumentStatusTypes : byte
    {
        Unconfirmed = 1,
    }
}
