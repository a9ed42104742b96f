// Stand-in for the host's DevExpress.Utils contracts.
namespace DevExpress.Utils
{
    public class DefaultBoolean
    {
    }
}
