using Prism.Events;

namespace Sage.PL.FK.Api.Interfaces.Events
{
    /// <summary>
    /// Otwarcie obrotów miesięcznych konta wskazanego w drzewie obrotów.
    /// </summary>
    public class AccountingTurnoversTreeViewEvent : PubSubEvent<AccountingTurnoversTreeViewEventArgs>
    {
    }
}
