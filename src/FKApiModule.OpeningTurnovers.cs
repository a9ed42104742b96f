/*
 * Wires the opening-turnovers card index into the module and sets up metadata view pool entries
 * from application settings. Initialization registers the repository, export service and queryable
 * source, then the PDF and Excel command plugins, then their shell handlers. Post-initialization
 * adds a navigation entry whose command opens the card index view, but only when the current year
 * id is 0. Both export handlers take an IExport from the command parameter and hand the work to
 * it.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Unity;
using Prism.Commands;
using Prism.Modularity;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Export;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.FK.Api.Module
{
  public partial class FKApiModule : IModule, IPostInitializableModule
  {
    private void RegisterViewPool()
    {
      // The pool is kept in a field, so later code can use it after registration.
      var appSettings = _container.Resolve<IAppSettingsProvider>();
      _metadataViewPool = _container.Resolve<IMetadataViewPool>();

      // Nothing is registered unless the global cache flag is on and both services resolve.
      if( appSettings != null && appSettings.UseMetadataFormCache && _metadataViewPool != null)
      {
        foreach( var dataName in GetViewPoolDataNames() )
        {
          // A per-data-name setting holds comma-separated options, for example
          // "PreallocateOnLogon,RevertOnClose". Entries are matched exactly as split, with no
          // trimming. A missing setting gives null.
          var preallocate = appSettings.Get<string>( $"UseMetadataFormCache_{ dataName }" )?.Split( ',' );

          // Only an explicit "Disabled" skips the data name. With a null setting the name is still
          // registered, with PreallocateKind.None.
          if( preallocate?.Contains( "Disabled" ) != true)
          {
            // Flags accumulate with OR, so "PreallocateOnLogon,RevertOnClose" yields OnLogon |
            // RevertOnClose.
            var preallocateKind = PreallocateKind.None;
            if( preallocate?.Contains( "PreallocateOnLogon" ) == true )
              preallocateKind |= PreallocateKind.OnLogon;
            if( preallocate?.Contains( "PreallocateOnCardIndexOpen" ) == true )
              preallocateKind |= PreallocateKind.OnCardIndexOpen;
            if (preallocate?.Contains("RevertOnClose") == true)
              preallocateKind |= PreallocateKind.RevertOnClose;

            // Each data name gets a pool holding at most one instance.
            _metadataViewPool.RegisterDataName( dataName, preallocateKind, preallocateCount: AmountOfInstancesToPreallocate, maxPoolSize: 1 );
          }
        }
      }
    }

    private void InitializeOpeningTurnovers()
    {
      _container.RegisterType<IOpeningTurnoversCardIndexRepository, OpeningTurnoversCardIndexRepository>();
      _container.RegisterType<IOpeningTurnoversExportService, OpeningTurnoversExportService>();

      _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO>,
        OpeningTurnoversCardIndexQueryableSource>();

      // Command plugins are registered before the shell handlers that execute those same commands.
      OpeningTurnoversRegisterRoutedUICommands();
      OpeningTurnoversRegisterRoutedUICommandsHandlers();

    }

    private void PostInitializeOpeningTurnovers()
    {
      // The item is added in post-initialization, after the commands and types above exist.
      _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
        "Obroty rozpoczęcia", @"Raporty\Dokumenty\",
        new DelegateCommand(ShowOpeningTurnoversCardIndexViewExecuted)));
    }

    private void OpeningTurnoversRegisterRoutedUICommands()
    {
      _container.RegisterCommandPlugin<OpeningTurnoversCardIndexDTO>("Wydruk PDF", "PrintAsPdfIcon2", 
        OpeningTurnoversUICommands.PrintPdfOpeningTurnovers, () => true, () => false);
      
      _container.RegisterCommandPlugin<OpeningTurnoversCardIndexDTO>("Eksport do Excela", "ExcelIcon", 
        OpeningTurnoversUICommands.ExportToExcelOpeningTurnovers, () => true, () => false);
      
    }

    private void OpeningTurnoversRegisterRoutedUICommandsHandlers()
    {
      // Obroty rozpoczęcia - drukowanie i eksport

      shellNavigator.RegisterCommand(OpeningTurnoversUICommands.PrintPdfOpeningTurnovers, 
        OpeningTurnoversPrintPdfExecuted, CanExecutePrint);
      shellNavigator.RegisterCommand(OpeningTurnoversUICommands.ExportToExcelOpeningTurnovers, 
        OpeningTurnoversExportToExcelExecuted, CanExecuteExportToExcel);
      
    }

    private void ShowOpeningTurnoversCardIndexViewExecuted()
    {
      try
      {
        var dateProvider = _container.Resolve<IDateProvider>();
        // The view opens only when the current year id is 0. Any other id shows a warning instead.
        if( dateProvider.GetCurrentYearId() != 0 )
        {
          showMessage.ShowWarning("Obroty rozpoczęcia są dostępne tylko w pierwszym roku obrotowym.");
        }
        else
        {
          // With OpenNewIfExists false, an already open view of this kind is expected to be reused
          // rather than duplicated.
          shellNavigator.ShowViewAsync( () => CreateView<OpeningTurnoversCardIndexView>(),
            new FkOpenViewParams { OpenNewIfExists = false, Title = "Obroty rozpoczęcia", ProgressDelay = 0 });
        }
      }
      catch( Exception ex )
      {
        // Failures, including resolving the date provider, are reported to the user instead of
        // propagating.
        showMessage.ShowError( ex.GetMessage(500) );
      }
    }

    private void OpeningTurnoversPrintPdfExecuted( object sender, ExecutedRoutedEventArgs e )
    {
      const bool separateFile = false;
      try
      {
        // If the parameter is not a CardIndexCommandParam, or exposes no IExport, the command
        // quietly does nothing.
        var param = e.Parameter as CardIndexCommandParam;
        var export = param?.GetInterface<IExport>();
        if( export == null )
          return;

        // separateFile is fixed at false for this command.
        export.ExportGridDataToPdf(separateFile);
      }
      catch( Exception ex )
      {
        showMessage.ShowError( "Błąd eksportu danych do pliku PDF:\r\n" + ex.GetMessage(500));
      }
    }

    private void OpeningTurnoversExportToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        var param = e.Parameter as CardIndexCommandParam;
        var export = param?.GetInterface<IExport>();
        if(export == null)
          return;

        export.ExportGridDataToExcel();
      }
      catch( Exception ex )
      {
        // The Excel path reports errors through GetAllMessages, while the PDF path uses
        // GetMessage.
        showMessage.ShowError("Błąd eksportu danych do pliku Excel:\r\n" + ex.GetAllMessages(500));
      }
    }

    private AccountingTurnoversPerMonthCardIndexView CreateCardIndexView()
    {
      return CreateView<AccountingTurnoversPerMonthCardIndexView>();
    }
  }
}
