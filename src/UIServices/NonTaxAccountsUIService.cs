/*
 * Opens the non-tax accounts parameters view in the shell, either with parameters passed by the
 * caller or, after a permission check, with settings the view loads itself. Access is checked
 * through the permissions manager; when it is denied, an error message is shown and the flow
 * stops. Each view is created inside the factory lambda given to the shell navigator, so it is
 * built when the navigator calls that lambda.
 */
namespace Sage.PL.FK.Api.Module.UIServices
{
    using JetBrains.Annotations;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Wpf.Interfaces;
    using Sage.PL.FK.Api.Interfaces.DTO;
    using Sage.PL.FK.Api.Module.Properties;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
    using Sage.PL.FK.Api.ViewLayer.Views;
    using Sage.PL.Navigation.Interfaces;
    using Sage.PL.Users.Interfaces.Services;

    /// <summary>
    /// Creates forms which are available from the frontend.
    /// </summary>
    public class NonTaxAccountsUIService : INonTaxAccountsUIService
    {
        private readonly IShowMessage showMessage;

        private readonly IServiceFactory serviceFactory;
        private readonly IControlsFactory controlsFactory;
        private readonly IShellNavigator2 shellNavigator;
        private readonly IPermissionsManager permissionsManager;

        public NonTaxAccountsUIService(
            [NotNull] IServiceFactory serviceFactory,
            [NotNull] IControlsFactory controlsFactory,
            [NotNull] IShowMessage showMessage,
            [NotNull] IShellNavigator2 shellNavigator,
            [NotNull] IPermissionsManager permissionsManager,
            [NotNull] IShowMessage showService)
        {
            this.showMessage = showMessage;
            this.serviceFactory = serviceFactory;
            this.controlsFactory = controlsFactory;
            this.shellNavigator = shellNavigator;
            this.permissionsManager = permissionsManager;
            this.showMessage = showService;
        }

        /// <summary>
        /// Sprawdza przez IPermissionsManager, czy użytkownik ma dany dostęp. Jeżeli nie - wyświetla komunikat z odpowiednim zawiadomieniem.
        /// </summary>
        /// <returns>Flaga true, jeżeli uzytkownik ma odpowiedni dostęp.</returns>
        public bool VerifyUserAccessWithMessage()
        {
            // The argument is a permission descriptor keyed by product. When it is not granted,
            // the user sees an error box with no owner window and the method returns false.
            if (!permissionsManager.SafeVerifyAccess(@"{'Symfonia':'PKN_PGL','SymfoniaERP':'PKN_PGL'}"))
            {
                showMessage.ShowError(
                    "Nie masz nadanych praw do przeglądania zapisów, stanów kont i rozliczeń.\nW celu zmiany praw zwróć się do administratora systemu.",
                    "Brak uprawnień",
                    null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This overload makes no permission check; the caller's four values go straight into the
        /// view model before the view is shown.
        /// </summary>
        public void ShowNonTaxAccounts(bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, string period) =>
        this.shellNavigator.ShowViewAsync(
        () =>
        {
            var view = this.controlsFactory.Create<NonTaxAccountsParamsView>();
            view._viewModel.SetContext(includeBuffer, includeFinancialResults, periodIncreasing, period);
            return view;
        },
        new FkOpenViewParams
        {
            Title = Resources.KontaNiepodatkowe,
        });

        public void ShowNonTaxAccounts()
        {
            // The permission check runs on the instance resolved from the service factory, not on
            // this object, so whatever the container registers for the interface decides access.
            var nonTaxAccountsUIService = this.serviceFactory.Resolve<INonTaxAccountsUIService>();

            if (nonTaxAccountsUIService.VerifyUserAccessWithMessage())
            {
                this.shellNavigator.ShowViewAsync(
                () =>
                {
                    var view = this.controlsFactory.Create<NonTaxAccountsParamsView>();
                    // Here the view model loads its own stored parameter settings instead of
                    // getting them from the caller, unlike the overload above.
                    view._viewModel.GetNonTaxAccountsParamsViewSettings();
                    return view;
                },
                new FkOpenViewParams
                {
                    Title = Resources.KontaNiepodatkowe,
                });
            }
        }
    }
}
