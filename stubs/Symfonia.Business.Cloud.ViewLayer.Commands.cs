// Stand-in for the host's Symfonia.Business.Cloud.ViewLayer.Commands contracts.
using System.Windows.Input;
namespace Symfonia.Business.Cloud.ViewLayer.Commands
{
    public static class KSeFCardIndexUICommands
    {
        public static readonly RoutedUICommand AssignBookingTemplate = new RoutedUICommand("AssignBookingTemplate", "AssignBookingTemplate", typeof(KSeFCardIndexUICommands));
        public static readonly RoutedUICommand OpenInvoiceSavedByModule = new RoutedUICommand("OpenInvoiceSavedByModule", "OpenInvoiceSavedByModule", typeof(KSeFCardIndexUICommands));
    }
}
