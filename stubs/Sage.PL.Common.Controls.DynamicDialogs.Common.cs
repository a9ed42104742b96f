// Stand-in for the host shell's dynamic dialog parts (Sage.PL.Common.Controls.DynamicDialogs.Common):
// the buttons, the summary lines and the progress bar modes of a dialog.
using System;
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Common.Controls.DynamicDialogs.Common
{
    public enum ProgressBarMode
    {
        Normal,
    }

    /// <summary>
    /// A line of the summary under a dialog's message.
    /// </summary>
    public class SummaryInformation
    {
        public SummaryInformation(MessageType messageType, string information, int width)
        {
            MessageType = messageType;
            Information = information;
            Width = width;
        }

        public MessageType MessageType { get; }

        public string Information { get; }

        public int Width { get; }
    }

    /// <summary>
    /// A button of a dialog; each of the static properties gives a new button of its type.
    /// </summary>
    public class DialogButton
    {
        public enum Type
        {
            OK,
            Yes,
            No,
            Skip,
            SkipAll,
            Break,
            HelpOnline,
            CopyToClipboard,
        }

        private Action<DialogButton> _onClick;

        private DialogButton(Type buttonType)
        {
            ButtonType = buttonType;
        }

        public static DialogButton OK => new DialogButton(Type.OK);

        public static DialogButton Yes => new DialogButton(Type.Yes);

        public static DialogButton No => new DialogButton(Type.No);

        public static DialogButton Skip => new DialogButton(Type.Skip);

        public static DialogButton SkipAll => new DialogButton(Type.SkipAll);

        public static DialogButton Break => new DialogButton(Type.Break);

        public static DialogButton HelpOnline => new DialogButton(Type.HelpOnline);

        public static DialogButton CopyToClipboard => new DialogButton(Type.CopyToClipboard);

        public Type ButtonType { get; }

        public string Text { get; private set; }

        public bool IsPrimary { get; private set; }

        public bool IsDefault { get; private set; }

        public bool CloseAfterClick { get; private set; } = true;

        public DialogButton SetText(string text)
        {
            Text = text;
            return this;
        }

        public DialogButton SetPrimary(bool isPrimary = true)
        {
            IsPrimary = isPrimary;
            return this;
        }

        public DialogButton SetDefault(bool isDefault = true)
        {
            IsDefault = isDefault;
            return this;
        }

        public DialogButton SetCloseAfterClick(bool closeAfterClick)
        {
            CloseAfterClick = closeAfterClick;
            return this;
        }

        public DialogButton OnClick(Action<DialogButton> onClick)
        {
            _onClick = onClick;
            return this;
        }

        /// <summary>
        /// Runs what the button was told to do when clicked.
        /// </summary>
        public void Click()
        {
            _onClick?.Invoke(this);
        }
    }
}
