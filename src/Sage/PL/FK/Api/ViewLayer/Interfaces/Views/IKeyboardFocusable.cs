namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Views
{
    /// <summary>
    /// Widok, który po operacji oddaje fokus klawiatury swojej siatce.
    /// </summary>
    public interface IKeyboardFocusable
    {
        void SetKeyboardFocus();
    }
}
