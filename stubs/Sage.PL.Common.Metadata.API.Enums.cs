// Stand-in for the host's metadata window kinds (Sage.PL.Common.Metadata.API.Enums).
namespace Sage.PL.Common.Metadata.API.Enums
{
    public enum WindowType
    {
        Dialog,
        Modal,
        Normal,
        ForReport,
        ModalDialogTekst,
        PopupControl,
    }
}
