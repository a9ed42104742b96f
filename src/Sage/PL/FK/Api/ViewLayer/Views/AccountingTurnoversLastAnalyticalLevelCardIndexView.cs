using System.Windows.Controls;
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
    public class AccountingTurnoversLastAnalyticalLevelCardIndexView : UserControl
    {
        private IInstancesRegistry _instancesRegistry;

        public AccountingTurnoversLastAnalyticalLevelCardIndexView(IUniqueQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> source, IUnityContainer container)
        {
            var cardIndexControl = new CardIndexControl();
            cardIndexControl.SetSource(source, container);
            Content = new Grid { Children = { cardIndexControl } };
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
                InstanceNumber = value.RegisterInstance();
            }
        }

        public int InstanceNumber { get; private set; }
    }
}
