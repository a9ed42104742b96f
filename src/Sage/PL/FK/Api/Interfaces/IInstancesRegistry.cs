namespace Sage.PL.FK.Api.Interfaces
{
    /// <summary>
    /// Numery kolejnych okien jednego widoku.
    /// </summary>
    public interface IInstancesRegistry
    {
        /// <summary>
        /// The number of a new window of the view: 1 for the first, then one more each time.
        /// </summary>
        int RegisterInstance();
    }
}
