/*
 * Prepares bulk operations on accounting records chosen in a card index.
 * ChangeFeaturesOnSelectedAccountingRecords asks the navigator for feature ids and narrows the
 * filter to the current row when that row is being edited. It then has a FeaturesChanger prepare
 * the changes, warn about buffer-only features and assign the features.
 * SubmitTransactionsOnSelectedAccountingRecords reads settlement ids for the caller's subquery
 * plus an extra condition and hands them to the navigator. IsBuffer and IsBook classify a row by
 * the case-insensitive first letter of its Source.
 */
using System.Linq;
using DT = Sage.PL.Database.Interfaces;
using Repositories = Sage.PL.FK.Api.Interfaces.Repositories;
using ViewLayerServices = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using SF = Sage.PL.FK.Api.DAL.Helpers;

namespace Sage.PL.FK.Api.Module.UIServices {

  /// <summary>
  /// Klasa usługi UI służącej do przygotowania zestawu potrzebnego dla operacji na zapisach księgowych
  /// </summary>
  internal class AccountingRecordsOperationsUIService {

    /// <summary>
    /// Compared against Source after lower-casing, so a Source starting with "B" or "b" counts as
    /// buffer.
    /// </summary>
    private readonly static string bufferPrefix = "b";
    private readonly static string bookPrefix = "k";
    private ViewLayerServices.IFkNavigator fkNavigator;
    private Repositories.IAccountingRecordsCardIndexRepository accountingRecordsCardIndexRepository;
    private Interfaces.CardIndex.IAccountingRecordsCardIndexFilterManager filterManager;
    private Sage.PL.Common.Interfaces.IShowMessage showMessage;
    private DT.IConnectionStringProvider connectionStringProvider;

    internal AccountingRecordsOperationsUIService(
      ViewLayerServices.IFkNavigator fkNavigator,
      Repositories.IAccountingRecordsCardIndexRepository accountingRecordsCardIndexRepository,
      Interfaces.CardIndex.IAccountingRecordsCardIndexFilterManager filterManager,
      Sage.PL.Common.Interfaces.IShowMessage showMessage,
      DT.IConnectionStringProvider connectionStringProvider) {
      
      this.fkNavigator = fkNavigator;
      this.accountingRecordsCardIndexRepository = accountingRecordsCardIndexRepository;
      this.filterManager = filterManager;
      this.showMessage = showMessage;
      this.connectionStringProvider = connectionStringProvider;
    }

    /// <summary>
    /// Prepares data for operations of changing for the features on selected accounting records
    /// </summary>
    /// <returns>True success, false if not.</returns>
    internal bool ChangeFeaturesOnSelectedAccountingRecords(
      int selectedRowsCount,
      long currentRowId,
      bool currentRowBuffer,
      Sage.PL.App.Interfaces.IUniqueElement owner,
      string filter
      ) {
      bool isRowEdited = false;
      // Only the ref overload, used when more than one row is selected, can set isRowEdited; with
      // one row it stays false.
      var featureIds = selectedRowsCount > 1 ? fkNavigator.GetFeaturesIds(currentRowId, currentRowBuffer, ref isRowEdited) : fkNavigator.GetFeaturesIds(currentRowId, currentRowBuffer);

      // A null id list returns false before any changes are prepared.
      if (featureIds == null) return false;

      if (isRowEdited) {
        // Example: current row 42 gives "Id = 42", so only that row is changed rather than
        // everything the selection filter matches.
        filter = string.Format("Id = {0}", currentRowId);
      }

      // Prepare4Changes has to run before the check and the assignment. The using block disposes
      // the changer even if the assignment throws.
      using (var featuresChanger = new SF.FeaturesChanger(connectionStringProvider, filterManager)) {
        featuresChanger.Prepare4Changes(filter, owner);

        if (featuresChanger.CheckKsiegiOnFeatures(featureIds)) {
          // The message only informs the user; the features are still assigned in the next step.
          showMessage.ShowMessage("Wybrano cechę z parametrem 'Tylko dla bufora'.\nDla dokumentów z ksiąg, wybrana cecha nie zostanie nadana.", owner);
        }

        featuresChanger.AssignFeatures(featureIds);
      }
      return true;
    }

    private bool IsBuffer(BusinessLayer.Entities.AccountingRecordsCardIndexDTO row) {
      if (row == null) {
        return false;
      }
      return row.Source.ToLower().StartsWith(bufferPrefix);
    }

    private bool IsBook(BusinessLayer.Entities.AccountingRecordsCardIndexDTO row) {
      if (row == null) {
        return false;
      }
      return row.Source.ToLower().StartsWith(bookPrefix);
    }

    internal bool SubmitTransactionsOnSelectedAccountingRecords(Repositories.AccountingRecordsCardIndexRepositoryRequest request) {
      // Example: Subquery "Id IN (1,2)" becomes "Id IN (1,2) AND ControlSettlement <> 2", so the
      // caller's subquery must be a condition that can take an AND. Only Subquery and RequestOwner
      // are carried into the new request.
      var innerRequest = new Repositories.AccountingRecordsCardIndexRepositoryRequest {
        Subquery = request.Subquery + " AND ControlSettlement <> 2",
        RequestOwner = request.RequestOwner
      };
      var settlementIds = accountingRecordsCardIndexRepository.ReadSettlementIdsFor(innerRequest);
      var ids = settlementIds.ToArray();
      // The navigator's result is returned as it is.
      return fkNavigator.OpenSubmitTransactions(ids);
    }
  }
}
