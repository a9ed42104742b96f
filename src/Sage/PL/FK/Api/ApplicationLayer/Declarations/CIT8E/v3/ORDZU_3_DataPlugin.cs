/*
 * Implements IDeclarationDataPlugin in the v3 namespace; the class body stays empty.
 */
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.CIT8E.v3
{
    public class ORDZU_3_DataPlugin : IDeclarationDataPlugin
    {
    }
}
