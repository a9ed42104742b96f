/*
 * Opens the bank account verification dialogs and the summary report preview. Each ShowDialog
 * overload resolves a new view, binds the caller's list and options to its view model, and shows
 * it as a dialog under the shared title. It then asks the view model to update its verification
 * data selection before returning its DialogResult. ShowReport only forwards its arguments to the
 * report helper.
 */
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.Models;
using Sage.PL.Navigation.Interfaces;
using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Views;


namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
	public class WhiteListAccountsVerificationUIService : IWhiteListAccountsVerificationUIService
	{
		private const string TITLE = "Weryfikacja rachunków bankowych";

		private readonly IShowMessage showMessage;
		private readonly IServiceFactory serviceFactory;
		private readonly IShellNavigator2 shellNavigator;

		private readonly Interfaces.Providers.IRepSummaryBankTransferHelper _repSummaryBankTransferHelper;

		public WhiteListAccountsVerificationUIService(
			IServiceFactory serviceFactory,
			IShowMessage showMessage,
			IShellNavigator2 shellNavigator,
			Interfaces.Providers.IRepSummaryBankTransferHelper repSummaryBankTransferHelper)
		{
			this.showMessage = showMessage;
			this.serviceFactory = serviceFactory;
			this.shellNavigator = shellNavigator;
			_repSummaryBankTransferHelper = repSummaryBankTransferHelper;
		}

		public MessageResult ShowDialog(ref IList<WhiteListAccountsVerificationData> source, string applyButtonContent)
		{
			var dlg = this.serviceFactory.Resolve<WhiteListAccountsVerificationView>();
			dlg.ViewModel.Source = source;
			dlg.ViewModel.ApplyButtonContent = applyButtonContent;
			// An empty apply label selects "Zamknij" for the other button, and any other label
			// selects "Anuluj". The one-argument overload passes "", so it gets "Zamknij". A null
			// label throws on Length.
			dlg.ViewModel.CancelButtonContent = applyButtonContent.Length > 0 ? "Anuluj" : "Zamknij";
			this.shellNavigator.ShowDialog(dlg, new OpenViewParams
			{
				Title = TITLE,
			});
			// This runs after ShowDialog returns, so the selection is updated from the state the
			// user left in the dialog before the result is read.
			dlg.ViewModel.UpdateVerificationDataSelection();
			return dlg.ViewModel.DialogResult;
		}

		public MessageResult ShowDialog(ref IList<WhiteListAccountsVerificationData> source)
		{
			return ShowDialog(ref source, "");
		}

		/// <summary>
		/// This variant serves the second data model: it uses a different view and passes a
		/// parameter object instead of button labels.
		/// </summary>
		public MessageResult ShowDialog(ref IList<Interfaces.Models.WhiteListAccountsVerificationData2> source, Interfaces.Models.WhiteListAccountsVerificationParameter parametr)
		{
			var dlg = this.serviceFactory.Resolve<WhiteListAccountsVerification2View>();
			dlg.ViewModel.Source = source;
			dlg.ViewModel.WhiteListAccountsVerificationParametr = parametr;
			this.shellNavigator.ShowDialog(dlg, new OpenViewParams
			{
				Title = TITLE
			});
			dlg.ViewModel.UpdateVerificationDataSelection();
			return dlg.ViewModel.DialogResult;
		}

		public void ShowReport(IList<WhiteListAccountsVerificationData2> dataIncome, string bankAccount, string bankName, DateTime transferDate)
		{
			_repSummaryBankTransferHelper.PreviewReport(dataIncome, bankAccount, bankName, transferDate);
		}
	}
}
