// Stand-in for the host's Sage.PL.Company.ViewLayer.Controls contracts.
namespace Sage.PL.Company.ViewLayer.Controls
{
    public class CompanyConfigurationsControl
    {
    }

    public class ShowWebContent
    {
    }
}
