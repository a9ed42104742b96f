namespace Sage.PL.FK.Api.Interfaces.Export
{
    /// <summary>
    /// Eksport drzewa widoku z parametrami, dla których je wczytano.
    /// </summary>
    public interface ITreeListCardIndexExport<TView, TParameters>
    {
        void ExportToExcel(TView view, TParameters parameters);

        void ExportToPDF(TView view, TParameters parameters);
    }
}
