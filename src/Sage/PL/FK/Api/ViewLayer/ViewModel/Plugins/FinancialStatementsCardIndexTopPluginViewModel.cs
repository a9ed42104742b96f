namespace Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins
{
    public class FinancialStatementsCardIndexTopPluginViewModel
    {
    }
}
