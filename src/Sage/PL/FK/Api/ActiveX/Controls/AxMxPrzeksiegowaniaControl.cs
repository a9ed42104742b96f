/*
 * Declares AxMxPrzeksiegowaniaControl, a WPF UserControl that adds no members of its own.
 */
using System.Windows.Controls;

namespace Sage.PL.FK.Api.ActiveX.Controls
{
    public class AxMxPrzeksiegowaniaControl : UserControl
    {
    }
}
