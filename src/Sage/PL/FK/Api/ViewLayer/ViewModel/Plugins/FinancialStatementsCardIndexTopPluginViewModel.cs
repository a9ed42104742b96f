using System.Windows.Input;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins
{
    /// <summary>
    /// Górna część sprawozdań finansowych: przyciski "Parametry" i "Odśwież".
    /// </summary>
    public class FinancialStatementsCardIndexTopPluginViewModel
    {
        public ICommand OpenParametersCommand => FinancialStatementsUICommands.OpenParametersFinancialStatements;

        public ICommand RefreshCommand => FinancialStatementsUICommands.RefreshFinancialStatements;
    }
}
