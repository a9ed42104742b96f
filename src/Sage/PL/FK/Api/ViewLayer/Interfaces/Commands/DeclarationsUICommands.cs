/*
 * Defines the eight routed UI commands of the declarations list. Each pairs a Polish label shown
 * to users with a command name and this class as owner type. Handlers match a command by its
 * static instance, not by its text.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    /// <summary>
    /// Polecenia listy deklaracji.
    /// </summary>
    public static class DeclarationsUICommands
    {
        public static readonly RoutedUICommand NewDeclaration = new RoutedUICommand("Nowa", "NewDeclaration", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand DeleteDeclarations = new RoutedUICommand("Usuń", "DeleteDeclarations", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand ViewEDetails = new RoutedUICommand("Pokaż e-Szczegóły", "ViewEDetails", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand ShowJPKList = new RoutedUICommand("Lista raportów JPK", "ShowJPKList", typeof(DeclarationsUICommands));
        /// <summary>
        /// The name string repeats the field name exactly as it is spelled, so anything that looks
        /// this command up by name must use that spelling.
        /// </summary>
        public static readonly RoutedUICommand ShowEDeclarationstionsList = new RoutedUICommand("Lista e-Deklaracji", "ShowEDeclarationstionsList", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand EditNote = new RoutedUICommand("Notatka", "EditNote", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand ViewDeclaration = new RoutedUICommand("Deklaracja", "ViewDeclaration", typeof(DeclarationsUICommands));
        public static readonly RoutedUICommand ShowCloudEDeclarationstionsList = new RoutedUICommand("eDeklaracje w Chmurze", "ShowCloudEDeclarationstionsList", typeof(DeclarationsUICommands));
    }
}
