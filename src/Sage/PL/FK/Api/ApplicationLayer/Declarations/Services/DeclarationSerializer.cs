/*
 * Implements IDeclarationSerializer, which itself declares no members.
 */
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.Services
{
    public class DeclarationSerializer : IDeclarationSerializer
    {
    }
}
