/*
 * Opens a modal dialog where the user sets a category for a group of accounting records. The view
 * comes from the service factory and gets the record ids through its view model. The shell
 * navigator then shows it as a dialog, and the dialog's result is returned.
 */
namespace Sage.PL.FK.Api.Module.UIServices
{
    using JetBrains.Annotations;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
    using Sage.PL.FK.Api.ViewLayer.Views;
    using Sage.PL.Navigation.Interfaces;
    using System.Collections.Generic;

    internal class EDPEntriesSetCategoryUIService : IEDPEntriesSetCategoryUIService
    {
        private readonly IServiceFactory serviceFactory;
        private readonly IShellNavigator2 shellNavigator;

        public EDPEntriesSetCategoryUIService(
            [NotNull] IServiceFactory serviceFactory,
            [NotNull] IShellNavigator2 shellNavigator)
        {
            this.serviceFactory = serviceFactory;
            this.shellNavigator = shellNavigator;
        }

        public bool ShowEDPEntriesSetCategoryView(List<int> accountingRecordsId)
        {
            var view = this.serviceFactory.Resolve<EDPEntriesSetCategoryView>();
            view.ViewModel.AccountingRecordsID = accountingRecordsId;

            var result = this.shellNavigator.ShowDialog(
                view,
                new OpenViewParams
                {
                    Title = "Ustawienie kategorii",
                });
            // A dialog closed without a result (null) counts as false, the same as a cancel.
            return result ?? false;
        }
    }
}
