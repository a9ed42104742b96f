/*
 * Stands in for the FK navigator without any UI. Every call adds a text entry to Opened. The
 * choosing calls pass the preset answers to the callbacks they are given, or report a cancel when
 * no answer is set.
 */
using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Example.Host
{
    /// <summary>
    /// The FK application's navigator, which the host hands in: it keeps what it was asked to open.
    /// Where it stands for a dialog of the host (the features to give, the declaration or accounts
    /// to pick), it answers what the host is set to answer; with no answer set the user closed the
    /// dialog without a choice.
    /// </summary>
    public class FkNavigator : IFkNavigator
    {
        /// <summary>
        /// Entries are kept in call order. Both account pickers add the same entry, so the two
        /// cannot be told apart here.
        /// </summary>
        public List<string> Opened { get; } = new List<string>();

        /// <summary>
        /// Both GetFeaturesIds overloads return this unchanged, null when unset, and leave
        /// isRowEdited as it was passed.
        /// </summary>
        public int[] FeaturesAnswer { get; set; }

        public int? DeclarationAnswer { get; set; }

        public List<string> AccountsAnswer { get; set; }

        public int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer, ref bool isRowEdited)
        {
            return FeaturesAnswer;
        }

        public int[] GetFeaturesIds(long currentRowId, bool currentRowBuffer)
        {
            return FeaturesAnswer;
        }

        public bool OpenSubmitTransactions(long[] ids)
        {
            Opened.Add("rozliczanie transakcji: " + string.Join(", ", ids));
            return true;
        }

        public void ChooseDeclaration(ILinkClient client, Action<UseLinkData> useLink, LinkFilterCriteria criteria)
        {
            Opened.Add("wybór deklaracji");
            // With an answer, the use action is set on the client before the link is used, so
            // useLink receives the id. Without an answer the client is never called.
            if (DeclarationAnswer.HasValue)
            {
                client.Client_SetUseAction(useLink);
                client.Client_UseLink(new UseLinkData { Id = DeclarationAnswer.Value });
            }
        }

        public void OpenDeclaration(int declarationType, int declarationId)
        {
            Opened.Add($"deklaracja {declarationType}/{declarationId}");
        }

        public void ViewEDetails(int declarationType, string eGuid)
        {
            Opened.Add($"e-szczegóły {declarationType}/{eGuid}");
        }

        public void ChooseAccountsFromPlan(object owner, Action<int, List<string>> picked, Action cancelled)
        {
            Opened.Add("plan kont");
            // Any non-null list, even an empty one, counts as a pick and is passed whole, with 0
            // as the first argument.
            if (AccountsAnswer != null)
            {
                picked(0, AccountsAnswer);
            }
            else
            {
                cancelled();
            }
        }

        public void ChooseAccountFromPlan(object owner, string account, Action<int, string> picked, Action cancelled)
        {
            Opened.Add("plan kont");
            // The single picker takes only the first entry. A null or empty list cancels, and a
            // null cancelled callback is skipped.
            if (AccountsAnswer != null && AccountsAnswer.Count > 0)
            {
                picked(0, AccountsAnswer[0]);
            }
            else
            {
                cancelled?.Invoke();
            }
        }

        public void NewDeclaration(int declarationType)
        {
            Opened.Add($"nowa deklaracja {declarationType}");
        }

        /// <summary>
        /// The default idForSettlement still appears as 0, e.g. OpenDocument(5, 2, 40) records
        /// "dokument 5/2/40/0".
        /// </summary>
        public void OpenDocument(int yearId, int source, int documentId, int idForSettlement = 0)
        {
            Opened.Add($"dokument {yearId}/{source}/{documentId}/{idForSettlement}");
        }

        public void ShowJPKList()
        {
            Opened.Add("lista JPK");
        }

        public void ShowEDeclarationsList()
        {
            Opened.Add("lista e-deklaracji");
        }
    }
}
