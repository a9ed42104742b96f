namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Parametry deklaracji: dane okna parametrów, tak jak je zatwierdzono.
    /// </summary>
    public class DeclarationParametersSettings
    {
        public int Id { get; set; }

        public string Data { get; set; }
    }
}
