// Stand-in for the host shell's dynamic dialog shortcuts (Sage.PL.Common.Controls.DynamicDialogs.Extensions).
using System;
using Sage.PL.Common.Controls.DynamicDialogs.Common;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.DynamicDialogs;

namespace Sage.PL.Common.Controls.DynamicDialogs.Extensions
{
    public static class DynamicDialogProviderExtensions
    {
        /// <summary>
        /// Asks a Yes/No question: true for Yes, false for No, null when the dialog was closed
        /// otherwise.
        /// </summary>
        public static bool? ShowQuestionDialog(this IDynamicDialogProvider dialogProvider, string title, string message, string details)
        {
            var button = dialogProvider.CreateBuilder()
                .SetTitle(title)
                .SetMessage(MessageType.Question, message + Environment.NewLine + details)
                .AddButtons(DialogButton.Yes.SetPrimary().SetDefault(), DialogButton.No)
                .CreateDialog()
                .ShowDialog();
            return button == null ? (bool?)null : button.ButtonType == DialogButton.Type.Yes;
        }
    }
}
