namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    public class JPK_KR_PD_SettingsDataOperationsService
    {
    }
}
