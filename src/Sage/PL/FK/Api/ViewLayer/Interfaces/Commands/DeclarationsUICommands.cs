using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    /// <summary>
    /// Polecenia listy deklaracji.
    /// </summary>
    public static class DeclarationsUICommands
    {
        public static readonly RoutedUICommand ShowCloudEDeclarationstionsList = new RoutedUICommand("eDeklaracje w Chmurze", "ShowCloudEDeclarationstionsList", typeof(DeclarationsUICommands));
    }
}
