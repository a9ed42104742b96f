// Stand-in for DevExpress's utilities (DevExpress.Utils): a three-state flag whose default leaves
// the choice to the control.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default,
    }
}
