namespace Sage.PL.FK.Api.Interfaces.Enums
{
    public class PatternDocumentStatusTypes
    {
    }
}
