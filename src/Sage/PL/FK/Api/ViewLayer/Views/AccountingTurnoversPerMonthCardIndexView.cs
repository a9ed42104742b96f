/*
 * Hosts a card index control fed with month-by-month turnover rows and exposes its grid. The grid
 * reference is captured from the inner control in the constructor, before the source is set, and
 * CardIndexGrid returns that captured reference. The unique id lives on the inner control, and the
 * instance number comes from the registry setter.
 */
using System.Windows.Controls;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Obroty miesięcznie: obroty konta w kolejnych miesiącach okresu.
    /// </summary>
    public class AccountingTurnoversPerMonthCardIndexView : UserControl, IUniqueElement
    {
        /// <summary>
        /// Public and read-only: the grid taken from the inner control at construction, the same
        /// reference CardIndexGrid returns.
        /// </summary>
        public readonly CardIndexGridControl cardIndexGrid;
        private readonly CardIndexControl _cardIndexControl = new CardIndexControl();
        private IInstancesRegistry _instancesRegistry;

        public AccountingTurnoversPerMonthCardIndexView(IUniqueQueryableSource<AccountingTurnoversPerMonthCardIndexDTO> source, IUnityContainer container)
        {
            cardIndexGrid = _cardIndexControl.CardIndexGrid;
            _cardIndexControl.SetSource(source, container);
            Content = new Grid { Children = { _cardIndexControl } };
        }

        /// <summary>
        /// Rejestr okien widoku; okno bierze z niego swój numer.
        /// </summary>
        public IInstancesRegistry InstancesRegistry
        {
            get
            {
                return _instancesRegistry;
            }
            set
            {
                _instancesRegistry = value;
                // Registers on each assignment; InstanceNumber stays zero until then.
                InstanceNumber = value.RegisterInstance();
            }
        }

        public int InstanceNumber { get; private set; }

        public CardIndexGridControl CardIndexGrid
        {
            get { return cardIndexGrid; }
        }

        public string UniqueId
        {
            get { return _cardIndexControl.UniqueId; }
            set { _cardIndexControl.UniqueId = value; }
        }
    }
}
