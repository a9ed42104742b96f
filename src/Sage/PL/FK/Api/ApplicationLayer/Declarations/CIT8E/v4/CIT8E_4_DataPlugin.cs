/*
 * Implements IDeclarationDataPlugin in the v4 namespace without declaring any members.
 */
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.CIT8E.v4
{
    public class CIT8E_4_DataPlugin : IDeclarationDataPlugin
    {
    }
}
