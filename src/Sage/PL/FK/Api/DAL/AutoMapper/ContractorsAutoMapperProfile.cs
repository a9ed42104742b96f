/*
 * AutoMapper profile with an empty body, so it creates no maps.
 */
using AutoMapper;

namespace Sage.PL.FK.Api.DAL.AutoMapper
{
    public class ContractorsAutoMapperProfile : Profile
    {
    }
}
