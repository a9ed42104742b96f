// Stand-in for the host's JPK data (Sage.PL.JPK.ApplicationLayer.DTO): the parameters of a JPK export.
namespace Sage.PL.JPK.ApplicationLayer.DTO
{
    public class JpkExportParams
    {
        public int DeclarationId { get; set; }

        /// <summary>
        /// The export runs with the user present, so messages and questions may be shown.
        /// </summary>
        public bool ShowGUI { get; set; }

        public bool CancelExportProces { get; set; }
    }
}
