namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Notatka: tekst (dane) przypięty do obiektu idExt; typ i pole mówią, czego dotyczy.
    /// </summary>
    public class NotesDTO
    {
        public int id { get; set; }

        public short typ { get; set; }

        public short rokId { get; set; }

        public short pole { get; set; }

        public int idExt { get; set; }

        public string dane { get; set; }
    }
}
