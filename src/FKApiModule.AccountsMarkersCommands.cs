/*
 * Registers the accounts-markers commands for the FK API module, in two passes over the same
 * static AccountsMarkersUICommands set. The first pass registers one command plugin per item with
 * the module's container, each typed to AccountsMarkersTreeRow and given a label, an icon name,
 * two boolean predicates and optional key gestures. The second pass binds execute and can-execute
 * handlers to the commands through shellNavigator. Both passes run in one method that reads the
 * _container and shellNavigator fields, which must already be set when it is called.
 */
using Prism.Modularity;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.Navigation.Interfaces;
using System.Windows.Input;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Called from elsewhere in the partial FKApiModule class. It returns nothing; its whole
        /// effect is the registrations made on _container and shellNavigator.
        /// </summary>
        private void RegisterAccountsMarkersRoutedUICommands()
        {
            _container.RegisterCommandPluginWithTooltip<AccountsMarkersTreeRow>("Parametry", "ParametersIcon", AccountsMarkersUICommands.OpenParametersAccountsMarkers, () => true, () => false, "Alt+E", new KeyGesture(Key.E, ModifierKeys.Alt));
            _container.RegisterCommandPluginWithTooltip<AccountsMarkersTreeRow>("Znaczniki _KR", "MarkerKR", AccountsMarkersUICommands.ChooseAccountJpkKRMarkers, () => true, () => false, "Alt+K", new KeyGesture(Key.K, ModifierKeys.Alt));
            _container.RegisterCommandPluginWithTooltip<AccountsMarkersTreeRow>("Znaczniki _PD", "MarkerPD", AccountsMarkersUICommands.ChooseAccountJpkPDMarkers, () => true, () => false, "Alt+P", new KeyGesture(Key.P, ModifierKeys.Alt));
            _container.RegisterCommandPluginWithTooltip<AccountsMarkersTreeRow>("Odśwież", "RefreshIcon2", AccountsMarkersUICommands.RefreshAccountsMarkers, () => true, () => false, "F5", new KeyGesture(Key.F5, ModifierKeys.None));
            // Print and Excel export get no key gesture. Their handlers are bound further down, to
            // PrintPDFExecuted and ExportAccountsMarkersToExcelExecuted.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Wydruk ", "PrintAsPdfIcon2", AccountsMarkersUICommands.PrintAccountsMarkers, () => true, () => false);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Eksport do Excela", "ExcelIcon", AccountsMarkersUICommands.ExportToExcelAccountsMarkers, () => true, () => false);
            // A vertical separator with an empty label, registered as a command plugin like the
            // real items. SeparatorVertical gets no RegisterCommand call below, so it has no
            // execute or can-execute handler.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("", "SeparatorIcon", AccountsMarkersUICommands.SeparatorVertical, () => true, () => false);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Układ bilansu", "BalanceIcon", AccountsMarkersUICommands.ShowBalanceArrangement, () => true, () => false);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Układ RZiS", "ProfitLossIcon", AccountsMarkersUICommands.ShowProfitAndLossArrangement, () => true, () => false);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Konta NKUP", "NonTaxAccountsIcon", AccountsMarkersUICommands.ShowNonTaxAccounts, () => true, () => false);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Sekcja RPD", "RPDIcon", AccountsMarkersUICommands.ShowIncomeTaxSettlementSection, () => true, () => false);
            // From here to the end, the predicate pair is flipped to () => false, () => true, so
            // these entries form a second group apart from the toolbar-style entries above. This
            // one has an empty icon name, as does every entry in this group except Note.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Skopiuj znaczniki KR z zaznaczonego konta do ostatniego poziomu analityki", "", AccountsMarkersUICommands.CopyKRMarkersToAnalyticalAccounts, () => false, () => true);
            // Each horizontal separator gets its own name (SeparatorHorizontal1 to 7) but reuses
            // the single SeparatorHorizontal command. The name string is therefore the only thing
            // telling these separators apart.
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal1", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            // This gesture uses the three-argument WPF KeyGesture constructor, whose display
            // string "Ctrl+↓" is shown in place of the generated one. CollapseAll below pairs with
            // it on Ctrl+Up.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń do końca (bez Kontrahentów)", "", AccountsMarkersUICommands.ExpandAll, () => false, () => true, new KeyGesture(Key.Down, ModifierKeys.Control, "Ctrl+↓"));
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń do kartotek i słowników", "", AccountsMarkersUICommands.ExpandToCards, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki", "", AccountsMarkersUICommands.ExpandAnalytics, () => false, () => true);
            // The five level entries repeat the "Rozwiń analityki" text of the ExpandAnalytics
            // label before the "~/!" marker and differ only in the trailing level text. Their
            // order from 1 to 5 is the order in which they are registered.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki~/!Do 1 poziomu", "", AccountsMarkersUICommands.ExpandAnalytics1Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki~/!Do 2 poziomu", "", AccountsMarkersUICommands.ExpandAnalytics2Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki~/!Do 3 poziomu", "", AccountsMarkersUICommands.ExpandAnalytics3Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki~/!Do 4 poziomu", "", AccountsMarkersUICommands.ExpandAnalytics4Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Rozwiń analityki~/!Do 5 poziomu", "", AccountsMarkersUICommands.ExpandAnalytics5Level, () => false, () => true);
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal2", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Zwiń wszystkie konta do syntetyk", "", AccountsMarkersUICommands.CollapseAll, () => false, () => true, new KeyGesture(Key.Up, ModifierKeys.Control, "Ctrl+↑"));
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal3", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            // The two delete entries share the S key: KR uses Alt+S and PD uses Ctrl+Alt+S.
            // Changing either modifier set can make the two shortcuts collide.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Usuń znaczniki KR z zaznaczonych kont", "", AccountsMarkersUICommands.DeleteKRFromSelectedAccounts, () => false, () => true, new KeyGesture(Key.S, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Usuń znaczniki PD z zaznaczonych kont", "", AccountsMarkersUICommands.DeletePDFromSelectedAccounts, () => false, () => true, new KeyGesture(Key.S, ModifierKeys.Alt | ModifierKeys.Control));
            // The separator and the override entry both take their second predicate from
            // IsOverrideKrMarkerVisible, so they show or hide together. Because each is a lambda,
            // the method is called whenever the predicate is evaluated, not once here at
            // registration.
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal4", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => IsOverrideKrMarkerVisible());
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Nadpisz znaczniki KR w słownikach", "", AccountsMarkersUICommands.OverrideKrMarker, () => false, () => IsOverrideKrMarkerVisible());
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal5", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Odznacz wszystko  ", "", AccountsMarkersUICommands.UnselectAll, () => false, () => true, new KeyGesture(Key.O, ModifierKeys.Control));
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal6", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Kopiuj do schowka ", "", AccountsMarkersUICommands.CopyToClipboard, () => false, () => true, new KeyGesture(Key.C, ModifierKeys.Control));
            _container.RegisterCommandPluginSeparator<AccountsMarkersTreeRow>("SeparatorHorizontal7", "-", "", AccountsMarkersUICommands.SeparatorHorizontal, () => false, () => true);
            // The only entry in the second group with an icon, and the only one with two gestures,
            // Ctrl+N and Alt+N. The combined display text is attached to the Alt+N gesture.
            _container.RegisterCommandPlugin<AccountsMarkersTreeRow>("Notatka", "ClipIcon", AccountsMarkersUICommands.Note, () => false, () => true, new KeyGesture(Key.N, ModifierKeys.Control), new KeyGesture(Key.N, ModifierKeys.Alt, "Ctrl+N, Alt+N"));

            // From here each command is bound to an execute handler and a can-execute handler.
            // Parameters, CopyToClipboard, UnselectAll and Note all share
            // CanExecuteAccountsMarkers, so one change to that method affects all four.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.OpenParametersAccountsMarkers, OpenParametersAccountsMarkersExecuted, CanExecuteAccountsMarkers);
            // The KR and PD marker choosers use different execute handlers but share
            // CanExecuteChooseAccountJpkMarkers. Both are therefore enabled or disabled together.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ChooseAccountJpkKRMarkers, ChooseAccountJpkKRMarkersExecuted, CanExecuteChooseAccountJpkMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ChooseAccountJpkPDMarkers, ChooseAccountJpkPDMarkersExecuted, CanExecuteChooseAccountJpkMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ShowBalanceArrangement, ShowBalanceArrangementExecuted, CanExecuteShowBalanceArrangement);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ShowProfitAndLossArrangement, ShowProfitAndLossArrangementExecuted, CanExecuteShowProfitAndLossArrangement);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ShowNonTaxAccounts, ShowNonTaxAccountsExecuted, CanExecuteShowNonTaxAccounts);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.RefreshAccountsMarkers, AccountsMarkersRefreshExecuted, CanExecuteAccountsMarkersRefresh);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExportToExcelAccountsMarkers, ExportAccountsMarkersToExcelExecuted, CanExecuteExportAccountsMarkersToExcel);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.PrintAccountsMarkers, PrintPDFExecuted, CanExecutePrintAccountsMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ShowIncomeTaxSettlementSection, ShowIncomeTaxSettlementSectionExecuted, CanExecuteShowIncomeTaxSettlementSection);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.CopyKRMarkersToAnalyticalAccounts, CopyKRMarkersToAnalyticalAccountsExecuted, CanExecuteCopyKRMarkersToAnalyticalAccounts);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAll, AccountsMarkersExpandAllExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandToCards, AccountsMarkersExpandToDictionaryExecuted, CanExecuteExpandOperation);
            // ExpandAnalytics is registered with a null execute handler and only a can-execute
            // check. Running it does nothing here; the level commands below carry the actual
            // expand handler.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics, null, CanExecuteExpandOperation);
            // All five level commands are bound to the same
            // AccountsMarkersExpandAnalyticsExecuted. The choice of handler does not carry the
            // level, so the depth must come from something the handler receives.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics1Level, AccountsMarkersExpandAnalyticsExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics2Level, AccountsMarkersExpandAnalyticsExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics3Level, AccountsMarkersExpandAnalyticsExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics4Level, AccountsMarkersExpandAnalyticsExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.ExpandAnalytics5Level, AccountsMarkersExpandAnalyticsExecuted, CanExecuteExpandOperation);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.CollapseAll, AccountsMarkersCollapseAllExecuted, CanExecuteExpandOperation);
            // CopyToClipboard is bound here, before UnselectAll and Note. That is a different
            // order from the plugin registrations above, where UnselectAll comes first.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.CopyToClipboard, AccountsMarkersCopyToClipboardExecuted, CanExecuteAccountsMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.UnselectAll, AccountsMarkersUnselectAllExecuted, CanExecuteAccountsMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.Note, ShowAccountsMarkersNotesExecuted, CanExecuteAccountsMarkers);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.DeleteKRFromSelectedAccounts, DeleteKRFromSelectedAccountsExecuted, CanExecuteDeleteKRFromSelectedAccounts);
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.DeletePDFromSelectedAccounts, DeletePDFromSelectedAccountsExecuted, CanExecuteDeletePDFromSelectedAccounts);
            // OverrideKrMarker uses OverrideKRMarkers and CanExecuteOverrideKRMarkers, which are
            // named without the Executed suffix used by the other handlers. Whether it shows in
            // the UI is decided separately, by IsOverrideKrMarkerVisible in the plugin
            // registration.
            shellNavigator.RegisterCommand(AccountsMarkersUICommands.OverrideKrMarker, OverrideKRMarkers, CanExecuteOverrideKRMarkers);
        }
    }
}
