using System.Windows.Controls;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Dane szczegółowe procedury OSS.
    /// </summary>
    public class OssProcedureDataView : UserControl
    {
        public OssProcedureDataView(OssProcedureDataViewModel viewModel)
        {
            ViewModel = viewModel;
            var data = new DataGrid { IsReadOnly = true };
            data.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(OssProcedureDataViewModel.Data)));
            Content = data;
            Loaded += (s, e) => DataContext = ViewModel;
        }

        public OssProcedureDataViewModel ViewModel { get; }
    }
}
