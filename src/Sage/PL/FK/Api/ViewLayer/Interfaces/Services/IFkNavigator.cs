using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.Links;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    /// <summary>
    /// Nawigator aplikacji FK: okna wyboru cech, rozliczania transakcji i deklaracji, które
    /// udostępnia host.
    /// </summary>
    public interface IFkNavigator
    {
        /// <summary>
        /// Cechy wybrane przez użytkownika dla zaznaczonych zapisów; null, gdy nic nie wybrał.
        /// isRowEdited mówi, że zmiana dotyczy tylko bieżącego wiersza.
        /// </summary>
        int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer, ref bool isRowEdited);

        /// <summary>
        /// Cechy wybrane przez użytkownika dla bieżącego zapisu; null, gdy nic nie wybrał.
        /// </summary>
        int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer);

        bool OpenSubmitTransactions(long[] ids);

        /// <summary>
        /// Otwiera listę deklaracji z filtrem criteria; wiersz wybrany przez użytkownika trafia
        /// przez client do useLink.
        /// </summary>
        void ChooseDeclaration(ILinkClient client, Action<UseLinkData> useLink, LinkFilterCriteria criteria);

        void OpenDeclaration(int declarationType, int declarationId);

        void ViewEDetails(int declarationType, string eGuid);

        /// <summary>
        /// Otwiera plan kont do wyboru wielu kont; wybrane trafiają do picked, rezygnacja do
        /// cancelled.
        /// </summary>
        void ChooseAccountsFromPlan(object owner, Action<int, List<string>> picked, Action cancelled);

        /// <summary>
        /// Otwiera plan kont do wyboru jednego konta.
        /// </summary>
        void ChooseAccountFromPlan(object owner, string account, Action<int, string> picked, Action cancelled);

        void NewDeclaration(int declarationType);

        /// <summary>
        /// Otwiera dokument roku yearId z bufora (source 1) albo z ksiąg (source 0).
        /// </summary>
        void OpenDocument(int yearId, int source, int documentId, int idForSettlement = 0);

        void ShowJPKList();

        void ShowEDeclarationsList();
    }
}
