/*
 * Declares a generic provider that returns a T computed from a V state argument.
 */
namespace ConsoleHoster.Common.Model
{
    public interface IProvider<T, V>
    {
        T ProvideData(V argCurrentState);
    }
}
