// Stand-in for the host's contractor views (Sage.PL.Subjects.ViewLayer.Contractors): the archive of
// contractor checks.
using System.Windows.Controls;

namespace Sage.PL.Subjects.ViewLayer.Contractors
{
    public class ChecksArchiveMainView : UserControl
    {
    }
}
