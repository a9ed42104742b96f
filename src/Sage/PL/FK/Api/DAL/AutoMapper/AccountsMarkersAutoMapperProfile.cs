/*
 * AutoMapper profile with two maps: RPD account-marker rows to their DTO, and account-marker tree
 * rows to the arguments of an account-marker operation.
 */
using AutoMapper;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.DAL.AutoMapper
{
    public class AccountsMarkersAutoMapperProfile : Profile
    {
        public AccountsMarkersAutoMapperProfile()
        {
            CreateMap<AccountsMarkersRPDRow, AccountMarkersRPDDTO>();
            CreateMap<AccountsMarkersTreeRow, AccountMarkersOperationArgs>();
        }
    }
}
