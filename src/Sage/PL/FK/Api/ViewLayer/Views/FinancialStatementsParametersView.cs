using System.Windows.Controls;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Parametry sprawozdania finansowego.
    /// </summary>
    public class FinancialStatementsParametersView : UserControl
    {
        public FinancialStatementsParametersView(FinancialStatementsParametersViewModel viewModel)
        {
            FinancialStatementsParametersViewModel = viewModel;
            var parameters = new ContentControl();
            parameters.SetBinding(ContentProperty, new Binding(nameof(ViewModel.FinancialStatementsParametersViewModel.Parameters)));
            Content = parameters;
            Loaded += (s, e) => DataContext = FinancialStatementsParametersViewModel;
        }

        public FinancialStatementsParametersViewModel FinancialStatementsParametersViewModel { get; }
    }
}
