/*
 * Implements IDeclarationDataPlugin in the VIU_DO namespace with no members.
 */
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.VIU_DO
{
    public class VIU_DO_DataPlugin : IDeclarationDataPlugin
    {
    }
}
