// Stand-in for the host's card-index contracts (Sage.PL.Common.Interfaces.CardIndex): the source a
// card-index grid asks for its rows, the card-index features switch and the card-index forms
// navigator.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// What the card-index grid asks of the source of its rows.
    /// </summary>
    public interface ICardIndexQueryableSource<T>
    {
        event EventHandler QueryChanged;

        IQueryable Query { get; }

        string FilterString { get; set; }

        void Initialize();

        void SetParams(IDictionary<string, object> dictParams);

        DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending);
    }

    public interface ICardIndexFeaturesSwitch
    {
    }

    public interface ICardIndexFormsNavigator
    {
    }

    /// <summary>
    /// The shell's navigator of card-index forms.
    /// </summary>
    public class CardIndexFormsNavigator : ICardIndexFormsNavigator
    {
    }

    public class CardIndexMenuOperation
    {
    }

    public class CardIndexOperationCommandParam
    {
    }

    public class CardIndexViewOpenResult
    {
    }

    public class FormState
    {
    }

    public interface ICardIndexMenuOperationsRegister
    {
    }

    public interface ICardIndexPlugin<T>
    {
    }

    /// <summary>
    /// Export of a card-index grid's rows.
    /// </summary>
    public interface IExport
    {
        void ExportGridDataToExcel(string fileName = null, bool onlySelectedRows = false);

        void ExportGridDataToPdf(bool separateFile = false);
    }

    public class MenuOperationsNeededEventArgs
    {
    }

    public class OpenEditFormArgs
    {
    }
}
