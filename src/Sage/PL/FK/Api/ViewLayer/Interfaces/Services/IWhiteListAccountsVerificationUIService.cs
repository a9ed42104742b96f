/*
 * Declares white-list account verification dialogs over a caller's list, in two data shapes, plus
 * a report for one bank account, bank name and transfer date. Because the lists are passed by ref,
 * a dialog can hand a replaced list back to the caller.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.Models;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IWhiteListAccountsVerificationUIService
    {
        MessageResult ShowDialog(ref IList<WhiteListAccountsVerificationData> source, string applyButtonContent);

        MessageResult ShowDialog(ref IList<WhiteListAccountsVerificationData> source);

        MessageResult ShowDialog(ref IList<WhiteListAccountsVerificationData2> source, WhiteListAccountsVerificationParameter parametr);

        void ShowReport(IList<WhiteListAccountsVerificationData2> dataIncome, string bankAccount, string bankName, DateTime transferDate);
    }
}
