/*
 * Opens the declarations period quick filter as a flyout. The frame, view and view model are
 * resolved from the service factory, and the view is placed in the frame with the view model as
 * its filter component. The shell navigator then shows the frame with the title "Okres".
 */
using ViewLayer = Sage.PL.FK.Api.ViewLayer;
using SvcLayer = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using System.Windows.Controls;
using CommonServices = Sage.PL.Common.Interfaces;
using NavigationServices = Sage.PL.Navigation.Interfaces;
using ViewLayerServices = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using ViewLayerViews = Sage.PL.FK.Api.ViewLayer.Views;
using ViewLayerViewModels = Sage.PL.FK.Api.ViewLayer.ViewModels;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.Module.UIServices
{
    internal class DeclarationsChoosePeriodUIService : SvcLayer.IDeclarationsFilterDialogUIService
    {
        private readonly CommonServices.IServiceFactory serviceFactory;
        private readonly NavigationServices.IShellNavigator2 shellNavigator;

        public DeclarationsChoosePeriodUIService(CommonServices.IServiceFactory serviceFactory, NavigationServices.IShellNavigator2 shellNavigator)
        {
            this.serviceFactory = serviceFactory;
            this.shellNavigator = shellNavigator;
        }

        /// <inheritdoc/>
        public void ShowCardIndexQuickPeriodFilterDialog()
        {
            // The dialog result returned by the helper is discarded here.
            ShowCardIndexFilterDialog<ViewLayerViews.Dialogs.DeclarationsChoosePeriodView, ViewLayerViewModels.Dialogs.DeclarationsChoosePeriodViewModel>("Okres");
        }

        private bool? ShowCardIndexFilterDialog<TView, TVm>(string name) where TView : UserControl where TVm : class
        {
            var frame = serviceFactory.Resolve<ViewLayer.CardIndexFilters.CardIndexQuickFilterFrameView>();
            var child = serviceFactory.Resolve<TView>();
            var vm = serviceFactory.Resolve<TVm>();
            // The view model must implement IFilterSearchComponent; otherwise the cast throws
            // InvalidCastException before any window opens.
            frame.SetChild(child, (IFilterSearchComponent)vm);

            // Returns the navigator's nullable result as it is.
            return shellNavigator.ShowWindow(frame, new NavigationServices.OpenViewParams
            {
                Title = name,
                WindowLayoutType = WindowLayoutType.Flyout
            });
        }
    }
}
