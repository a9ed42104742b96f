/*
 * An empty user control with no content, members or behaviour of its own.
 */
using System.Windows.Controls;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    public class AccountingTurnoversCardIndexView : UserControl
    {
    }
}
