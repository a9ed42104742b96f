namespace Sage.PL.FK.Api.Module.Properties
{
    public class Element
    {
    }
}
