namespace Sage.PL.FK.Api.Interfaces.Results
{
    /// <summary>
    /// Czy deklarację można zatwierdzić; Message mówi, czemu nie, a Question, o co zapytać przed
    /// zatwierdzeniem.
    /// </summary>
    public class CanConfirmDeclarationResult
    {
        public bool CanConfirm { get; set; }

        public string Message { get; set; }

        public string Question { get; set; }
    }
}
