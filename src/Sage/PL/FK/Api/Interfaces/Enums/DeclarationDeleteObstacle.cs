/*
 * Names the reasons a declaration cannot be deleted; NoObstacle is zero, the enum default.
 */
namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Przeszkoda w usunięciu deklaracji.
    /// </summary>
    public enum DeclarationDeleteObstacle
    {
        NoObstacle,
        Approved,
        EDecl,
        JPK,
        EDeclarationStoreConfirmation,
        CloudEDeclarationWithEDeclaration,
        EDeclarationSent,
    }
}
