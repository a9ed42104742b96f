// Stand-in for the host application's command plug-ins (Sage.PL.App.Interfaces.Commands): the value
// source a card-index button takes its tooltip from and asks to open its menu through.
using System;
using System.ComponentModel;

namespace Sage.PL.App.Interfaces.Commands
{
    public class CommandWrapperPluginValueSource : INotifyPropertyChanged
    {
        private string _tooltip;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the command asks its button to open the button's menu.
        /// </summary>
        public event EventHandler MenuRequested;

        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                _tooltip = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Tooltip)));
            }
        }

        public void ShowMenu()
        {
            MenuRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
