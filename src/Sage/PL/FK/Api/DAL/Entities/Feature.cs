namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Cecha zapisu; OnlyForBuffer to parametr "Tylko dla bufora".
    /// </summary>
    public class Feature
    {
        public int Id { get; set; }

        public bool OnlyForBuffer { get; set; }
    }
}
