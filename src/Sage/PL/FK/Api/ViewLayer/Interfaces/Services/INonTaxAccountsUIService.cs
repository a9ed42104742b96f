/*
 * Declares an access check and two ways to show non-tax accounts: with explicit settings, or with
 * none.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface INonTaxAccountsUIService
    {
        bool VerifyUserAccessWithMessage();

        void ShowNonTaxAccounts(bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, string period);

        void ShowNonTaxAccounts();
    }
}
