using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Parametry otwarcia widoku FK.
    /// </summary>
    public class FkOpenViewParams : OpenViewParams
    {
        public bool OpenNewIfExists { get; set; }

        public bool CanMinimize { get; set; }

        /// <summary>
        /// Po ilu milisekundach pokazać postęp otwierania widoku.
        /// </summary>
        public int ProgressDelay { get; set; }
    }
}
