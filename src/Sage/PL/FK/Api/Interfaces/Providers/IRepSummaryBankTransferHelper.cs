/*
 * Previews the bank transfer summary from extended verification rows, plus a bank account, bank
 * name and transfer date.
 */
using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.Models;

namespace Sage.PL.FK.Api.Interfaces.Providers
{
    /// <summary>
    /// Podgląd zestawienia przelewów bankowych.
    /// </summary>
    public interface IRepSummaryBankTransferHelper
    {
        void PreviewReport(IList<WhiteListAccountsVerificationData2> dataIncome, string bankAccount, string bankName, DateTime transferDate);
    }
}
