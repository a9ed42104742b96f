/*
 * Hosts a card index control bound to a queryable source of last-analytical-level turnover rows,
 * with no data context set. Setting the instances registry registers the view and keeps the
 * returned number, and the unique id is stored on the inner control.
 */
using System.Windows.Controls;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Obroty na kontach - ostatni poziom analityczny, numerowane w tytule.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexView : UserControl, IUniqueElement
    {
        private readonly CardIndexControl _cardIndexControl = new CardIndexControl();
        private IInstancesRegistry _instancesRegistry;

        public AccountingTurnoversLastAnalyticalLevelCardIndexView(IUniqueQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> source, IUnityContainer container)
        {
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
                // Registers on every assignment, so a second one takes a new number; a null value
                // throws after the field is stored.
                InstanceNumber = value.RegisterInstance();
            }
        }

        /// <summary>
        /// Stays zero until a registry is assigned.
        /// </summary>
        public int InstanceNumber { get; private set; }

        public string UniqueId
        {
            get { return _cardIndexControl.UniqueId; }
            set { _cardIndexControl.UniqueId = value; }
        }
    }
}
