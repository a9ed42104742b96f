namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Views
{
    /// <summary>
    /// Operacje na danych siatki drzewa: rozwijanie, zwijanie, kopiowanie, eksport, wydruk i
    /// odświeżenie.
    /// </summary>
    public interface IGridDataOperations
    {
        void CollapseAllNodes();

        void CopyToClipboard();

        /// <summary>
        /// Expands the selected visible nodes all the way down, in the given way:
        /// "WithoutContractors" leaves card indexes closed, "ToDictionariesAndCardIndexes" leaves
        /// dictionaries and card indexes closed.
        /// </summary>
        void ExpandVisibleNodes(string expandMode);

        /// <summary>
        /// Expands the selected visible nodes down to the given analytic level.
        /// </summary>
        void ExpandVisibleNodesToLevel(int level);

        void ExportToExcel();

        void ExportToPDF();

        void Print();

        void RefreshData();
    }
}
