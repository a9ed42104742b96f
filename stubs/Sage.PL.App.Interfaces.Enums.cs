// Stand-in for the host application's window layouts (Sage.PL.App.Interfaces.Enums).
namespace Sage.PL.App.Interfaces.Enums
{
    public enum WindowLayoutType
    {
        Toast,
        Dialog_CanMaximizeMinimize,
        Floating,
        AutoSize,
        ConfirmLayout10,
        Flyout,
        Child,
        ChildUpperZIndex,
        Popup,
        Selection,
        Form,
        ModalWindow,
        MultipleFilters,
        OnlyDataEnter,
        FloatingChatWindow,
    }
}
