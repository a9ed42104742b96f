namespace Sage.PL.FK.Api.Interfaces.Factories
{
    /// <summary>
    /// Hands out an instance of <typeparamref name="T"/>.
    /// </summary>
    public interface IFactory<T>
    {
        T Get();
    }
}
