// Stand-in for DevExpress's data library (DevExpress.Data): the sort order of a grid column.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending,
    }
}
