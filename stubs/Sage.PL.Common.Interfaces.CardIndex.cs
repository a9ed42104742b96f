// Stand-in for the host's card-index contracts (Sage.PL.Common.Interfaces.CardIndex): the source a
// card-index grid asks for its rows, the card-index features switch, the card-index forms navigator
// (it hands a form request to the registered handlers), the menu operations the modules add to a
// card index on request, and the parameter a card-index command runs with.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Sage.PL.App.Interfaces.DTO;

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
        bool NewFormsCardIndexAvailable { get; }
    }

    public interface ICardIndexFormsNavigator
    {
        void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority);

        CardIndexViewOpenResult OpenForm(OpenEditFormArgs args);
    }

    /// <summary>
    /// The shell's navigator of card-index forms: a form request goes to the registered handlers,
    /// highest priority first, until one of them opens the form.
    /// </summary>
    public class CardIndexFormsNavigator : ICardIndexFormsNavigator
    {
        private readonly List<(Func<OpenEditFormArgs, CardIndexViewOpenResult> Handler, int Priority)> _handlers = new List<(Func<OpenEditFormArgs, CardIndexViewOpenResult> Handler, int Priority)>();

        public void RegisterHandler(Func<OpenEditFormArgs, CardIndexViewOpenResult> handler, int priority)
        {
            _handlers.Add((handler, priority));
        }

        public CardIndexViewOpenResult OpenForm(OpenEditFormArgs args)
        {
            foreach (var handler in _handlers.OrderByDescending(h => h.Priority).Select(h => h.Handler))
            {
                var result = handler(args);
                if (result != null && result.Opened)
                {
                    return result;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Whether a handler opened the requested form.
    /// </summary>
    public class CardIndexViewOpenResult
    {
        public CardIndexViewOpenResult(bool opened)
        {
            Opened = opened;
        }

        public bool Opened { get; }

        public static implicit operator CardIndexViewOpenResult(bool opened)
        {
            return new CardIndexViewOpenResult(opened);
        }
    }

    public enum FormState
    {
        EditForm,
    }

    /// <summary>
    /// A request to open a card-index form: its name, state and record, the filter to apply and
    /// named parameters.
    /// </summary>
    public class OpenEditFormArgs
    {
        public OpenEditFormArgs(string formName)
        {
            FormName = formName;
        }

        public OpenEditFormArgs(string formName, FormState formState, int itemId)
            : this(formName)
        {
            FormState = formState;
            ItemId = itemId;
        }

        public string FormName { get; }

        public FormState FormState { get; }

        public int ItemId { get; set; }

        public string FilterString { get; set; }

        public Dictionary<string, object> NamedParams { get; } = new Dictionary<string, object>();

        public object this[string name]
        {
            get { return NamedParams[name]; }
            set { NamedParams[name] = value; }
        }

        public bool HasParam(string name)
        {
            return NamedParams.ContainsKey(name);
        }

        public T GetParam<T>(string name)
        {
            return HasParam(name) ? (T)NamedParams[name] : default(T);
        }
    }

    /// <summary>
    /// An operation of a card index's menu: its path ("Menu~/!Item"), the command it runs with its
    /// parameter, and its place in the menu.
    /// </summary>
    public class CardIndexMenuOperation
    {
        public CardIndexMenuOperation(string path, string iconResourceKey, ICommand command, int order)
            : this(path, iconResourceKey, command, 0, null, order)
        {
        }

        public CardIndexMenuOperation(string path, string iconResourceKey, ICommand command, int commandId, object commandParameter, int order)
        {
            Path = path;
            IconResourceKey = iconResourceKey;
            Command = command;
            CommandId = commandId;
            CommandParameter = commandParameter;
            Order = order;
        }

        public string Path { get; }

        public string IconResourceKey { get; }

        public ICommand Command { get; }

        public int CommandId { get; }

        public object CommandParameter { get; set; }

        public int Order { get; }
    }

    public class MenuOperationsNeededEventArgs : EventArgs
    {
        public MenuOperationsNeededEventArgs(string cardIndexName)
        {
            CardIndexName = cardIndexName;
        }

        public string CardIndexName { get; }

        public List<CardIndexMenuOperation> MenuOperations { get; } = new List<CardIndexMenuOperation>();
    }

    public interface ICardIndexMenuOperationsRegister
    {
        event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;
    }

    /// <summary>
    /// Asks the modules for the menu operations of a card index whenever its menu is built.
    /// </summary>
    public class CardIndexMenuOperationsRegister : ICardIndexMenuOperationsRegister
    {
        public event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;

        public List<CardIndexMenuOperation> GetMenuOperations(string cardIndexName)
        {
            var args = new MenuOperationsNeededEventArgs(cardIndexName);
            MenuOperationsNeeded?.Invoke(this, args);
            return args.MenuOperations.OrderBy(o => o.Order).ToList();
        }
    }

    /// <summary>
    /// The parameter of a card-index menu operation: the card index's command parameter and the id
    /// of the operation chosen.
    /// </summary>
    public class CardIndexOperationCommandParam : CardIndexCommandParam
    {
        public int CommandId { get; set; }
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

}
