/*
 * Opens the EU export limits view as a dialog through the shell navigator, under the shared TITLE,
 * and returns the dialog result its view model holds afterwards. Each overload resolves a new view
 * on every call, and the two differ only in which list is bound as the view model's source.
 */
using Sage.PL.Common.Interfaces;
using Sage.PL.Navigation.Interfaces;
using System.Collections.Generic;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;


namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class EUExportLimitsUIService : IEUExportLimitsUIService
    {
        private const string TITLE = "Kwoty limitów przy sprzedaży wysyłkowej";

        private readonly IShowMessage showMessage;
        private readonly IServiceFactory serviceFactory;
        private readonly IShellNavigator2 shellNavigator;

        public EUExportLimitsUIService(
            IServiceFactory serviceFactory,
            IShowMessage showMessage,
            IShellNavigator2 shellNavigator)
        {
            this.showMessage = showMessage;
            this.serviceFactory = serviceFactory;
            this.shellNavigator = shellNavigator;
        }

        public MessageResult ShowDialog(ref IList<EUExportLimit> source, string applyButtonContent)
        {
            var dlg = this.serviceFactory.Resolve<EUExportLimitsView>();
            // The caller's list instance is given to the view model, and the ref variable itself
            // is never reassigned here.
            dlg.ViewModel.Source = source;
            this.shellNavigator.ShowDialog(dlg, new OpenViewParams
            {
                Title = TITLE,
            });
            
            return dlg.ViewModel.DialogResult;
        }
        
        public Sage.PL.Common.Interfaces.MessageResult ShowDialog(int year)
        {
            EUExportLimitsView dlg = serviceFactory.Resolve<EUExportLimitsView>();
            IList<EUExportLimit> limits = new List<EUExportLimit>();
            // A fresh empty list is bound, so this dialog opens with no limits, and entries added
            // to it are not passed back to the caller.
            dlg.ViewModel.Source = limits;

            shellNavigator.ShowDialog(dlg, new OpenViewParams
            {
		        Title = TITLE
            });
    
            return dlg.ViewModel.DialogResult;
        }

    }
}
