using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.Events
{
    /// <summary>
    /// Konto wskazane w drzewie obrotów i widok obrotów, z którego pochodzi; nadawca zdarzenia nie
    /// jest zapamiętywany.
    /// </summary>
    public class AccountingTurnoversTreeViewEventArgs
    {
        public AccountingTurnoversTreeViewEventArgs(object sender, string account, IUniqueElement uId)
        {
            this.account = account;
            this.uId = uId;
        }

        public string account { get; }

        public IUniqueElement uId { get; }
    }
}
