namespace Sage.PL.FK.Api.Interfaces.Export
{
    public interface ITreeListCardIndexExport<T1, T2>
    {
    }
}
