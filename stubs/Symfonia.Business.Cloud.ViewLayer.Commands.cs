// Stand-in for the host's KSeF list commands (Symfonia.Business.Cloud.ViewLayer.Commands).
using System.Windows.Input;

namespace Symfonia.Business.Cloud.ViewLayer.Commands
{
    public static class KSeFCardIndexUICommands
    {
        public static readonly RoutedUICommand AssignBookingTemplate = new RoutedUICommand("AssignBookingTemplate", "AssignBookingTemplate", typeof(KSeFCardIndexUICommands));
        public static readonly RoutedUICommand OpenInvoiceSavedByModule = new RoutedUICommand("OpenInvoiceSavedByModule", "OpenInvoiceSavedByModule", typeof(KSeFCardIndexUICommands));
    }
}
