// Stand-in for the host shell's dynamic dialogs (Sage.PL.Common.Interfaces.DynamicDialogs): a
// builder puts together a dialog of a title, a message, buttons, a progress bar and summary lines.
// Nothing is drawn here; a dialog answers the button the example host or a test says the user
// clicked.
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Controls.DynamicDialogs.Common;

namespace Sage.PL.Common.Interfaces.DynamicDialogs
{
    public delegate void ProgressChangeRequestedEventHandler(object sender, ProgressChangeRequestedEventArgs e);

    public class ProgressChangeRequestedEventArgs : EventArgs
    {
        public ProgressChangeRequestedEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; }
    }

    /// <summary>
    /// A running operation that tells a progress bar how far it has gone.
    /// </summary>
    public interface IProgressChangeRequested
    {
        event ProgressChangeRequestedEventHandler ProgressChangeRequested;
    }

    public interface IProgressBarConfiguration
    {
        IProgressBarConfiguration CloseDialogAfterFinished(TimeSpan delay);

        IProgressBarConfiguration SetProgressBarMode(ProgressBarMode mode);
    }

    public interface IDynamicDialogBuilder
    {
        IDynamicDialogBuilder SetTitle(string title);

        IDynamicDialogBuilder SetMessage(MessageType messageType, string message);

        IDynamicDialogBuilder SetMessage(MessageType messageType, MessageWithHyperLink message);

        IDynamicDialogBuilder AddButtons(params DialogButton[] buttons);

        IDynamicDialogBuilder AddAdditionalButtons(params DialogButton[] buttons);

        IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progress, Func<IProgressBarConfiguration, IProgressBarConfiguration> configure);

        IDynamicDialogBuilder AddSummaryInformations(params SummaryInformation[] summaryInformations);

        IDynamicDialog CreateDialog();
    }

    public interface IDynamicDialog
    {
        /// <summary>
        /// The button the dialog was closed with; null when it was closed otherwise.
        /// </summary>
        DialogButton ShowDialog();

        /// <summary>
        /// Shows the dialog kept above the other windows when topMost is set.
        /// </summary>
        DialogButton ShowDialog(bool topMost);
    }

    public interface IDynamicDialogProvider
    {
        IDynamicDialogBuilder CreateBuilder();
    }

    /// <summary>
    /// Keeps every dialog shown, in order; each answers what the host or a test sets in
    /// <see cref="Answer"/>.
    /// </summary>
    public class DynamicDialogProvider : IDynamicDialogProvider
    {
        /// <summary>
        /// The type of the button the user clicks in the dialog shown; null closes it otherwise.
        /// </summary>
        public Func<DynamicDialog, DialogButton.Type?> Answer { get; set; }

        public List<DynamicDialog> Shown { get; } = new List<DynamicDialog>();

        public IDynamicDialogBuilder CreateBuilder()
        {
            return new DynamicDialog(this);
        }
    }

    /// <summary>
    /// A dialog and the builder that puts it together.
    /// </summary>
    public class DynamicDialog : IDynamicDialogBuilder, IDynamicDialog, IProgressBarConfiguration
    {
        private readonly DynamicDialogProvider _provider;

        public DynamicDialog(DynamicDialogProvider provider)
        {
            _provider = provider;
        }

        public string Title { get; private set; }

        public MessageType MessageType { get; private set; }

        public string Message { get; private set; }

        public List<DialogButton> Buttons { get; } = new List<DialogButton>();

        public List<DialogButton> AdditionalButtons { get; } = new List<DialogButton>();

        public IProgressChangeRequested Progress { get; private set; }

        public TimeSpan? CloseAfterFinished { get; private set; }

        public ProgressBarMode ProgressBarMode { get; private set; }

        public List<SummaryInformation> SummaryInformations { get; } = new List<SummaryInformation>();

        public IDynamicDialogBuilder SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IDynamicDialogBuilder SetMessage(MessageType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
            return this;
        }

        public IDynamicDialogBuilder SetMessage(MessageType messageType, MessageWithHyperLink message)
        {
            return SetMessage(messageType, message.ToString());
        }

        public IDynamicDialogBuilder AddButtons(params DialogButton[] buttons)
        {
            Buttons.AddRange(buttons);
            return this;
        }

        public IDynamicDialogBuilder AddAdditionalButtons(params DialogButton[] buttons)
        {
            AdditionalButtons.AddRange(buttons);
            return this;
        }

        public IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progress, Func<IProgressBarConfiguration, IProgressBarConfiguration> configure)
        {
            Progress = progress;
            configure(this);
            return this;
        }

        public IDynamicDialogBuilder AddSummaryInformations(params SummaryInformation[] summaryInformations)
        {
            SummaryInformations.AddRange(summaryInformations);
            return this;
        }

        public IDynamicDialog CreateDialog()
        {
            return this;
        }

        public IProgressBarConfiguration CloseDialogAfterFinished(TimeSpan delay)
        {
            CloseAfterFinished = delay;
            return this;
        }

        public IProgressBarConfiguration SetProgressBarMode(ProgressBarMode mode)
        {
            ProgressBarMode = mode;
            return this;
        }

        /// <summary>
        /// Clicks the button of the type answered, if the dialog offers it.
        /// </summary>
        public DialogButton ShowDialog()
        {
            _provider.Shown.Add(this);
            var answer = _provider.Answer?.Invoke(this);
            var button = Buttons.Concat(AdditionalButtons).FirstOrDefault(b => b.ButtonType == answer);
            button?.Click();
            return button;
        }

        public DialogButton ShowDialog(bool topMost)
        {
            return ShowDialog();
        }
    }
}
