/*
 * Implements IAccountsMaskValidationService by holding the concrete AccountsMaskValidationService
 * it is given. The wrapped service is taken as the class, not the interface, so this wrapper
 * cannot be passed in as its own inner service.
 */
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Walidacja masek kont przez usługę, którą opakowuje, na czas sesji.
    /// </summary>
    public class AccountsMaskValidationServiceCache : IAccountsMaskValidationService
    {
        /// <summary>
        /// The only state kept; the wrapped service is assigned once in the constructor.
        /// </summary>
        private readonly AccountsMaskValidationService _accountsMaskValidationService;

        public AccountsMaskValidationServiceCache(AccountsMaskValidationService accountsMaskValidationService, ILoginService loginService, IBasUpdateSubscription basUpdateSubscription)
        {
            _accountsMaskValidationService = accountsMaskValidationService;
        }
    }
}
