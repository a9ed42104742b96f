/*
 * Wraps a card index control in a user control that lists accounting records from a queryable
 * source, with the injected view model as data context. The constructor hands the source and
 * container to the inner control, and the grid, links and unique id are passed straight through to
 * it. Setting the instances registry registers the view and keeps the number it returns, so
 * InstanceNumber means nothing until the registry is set.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Zapisy na kontach: lista zapisów dla parametrów okna, numerowana w tytule.
    /// </summary>
    public class AccountingRecordsCardIndexView : UserControl, IUniqueElement
    {
        private readonly CardIndexControl _cardIndexControl = new CardIndexControl();
        private IInstancesRegistry _instancesRegistry;

        public AccountingRecordsCardIndexView(IUniqueQueryableSource<AccountingRecordsCardIndexDTO> source, AccountingRecordsCardIndexViewModel viewModel, IUnityContainer container)
        {
            _cardIndexControl.SetSource(source, container);
            DataContext = viewModel;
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
                // Each assignment registers again, so setting the registry twice takes a second
                // number; a null value throws here after the field has already been stored.
                InstanceNumber = value.RegisterInstance();
            }
        }

        /// <summary>
        /// Stays zero until InstancesRegistry is set.
        /// </summary>
        public int InstanceNumber { get; private set; }

        public CardIndexGridControl CardIndexGrid
        {
            get { return _cardIndexControl.CardIndexGrid; }
        }

        public List<CardIndexLink> CardIndexLinks
        {
            get { return _cardIndexControl.CardIndexLinks; }
        }

        public string UniqueId
        {
            get { return _cardIndexControl.UniqueId; }
            set { _cardIndexControl.UniqueId = value; }
        }

        public CardIndexControl GetCardIndexControl()
        {
            return _cardIndexControl;
        }
    }
}
