/*
 * Builds a form of two date pickers bound by property name to PeriodFrom and PeriodTo. No
 * DataContext is set here, so the bindings resolve against whatever context the host gives the
 * view.
 */
using System.Windows.Controls;
using System.Windows.Data;
using Sage.PL.FK.Api.ViewLayer.ViewModels.Dialogs;

namespace Sage.PL.FK.Api.ViewLayer.Views.Dialogs
{
    /// <summary>
    /// Wybór okresu deklaracji: miesiąc od i miesiąc do.
    /// </summary>
    public class DeclarationsChoosePeriodView : UserControl
    {
        public DeclarationsChoosePeriodView()
        {
            var from = new DatePicker();
            // SelectedDate binds two-way by default, so picked dates flow back to the context.
            from.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(DeclarationsChoosePeriodViewModel.PeriodFrom)));
            var to = new DatePicker();
            to.SetBinding(DatePicker.SelectedDateProperty, new Binding(nameof(DeclarationsChoosePeriodViewModel.PeriodTo)));
            Content = new StackPanel
            {
                Children =
                {
                    new Label { Content = "Od" },
                    from,
                    new Label { Content = "Do" },
                    to,
                },
            };
        }
    }
}
