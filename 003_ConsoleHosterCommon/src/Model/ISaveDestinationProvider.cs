/*
 * Declares a string-to-string provider with a settable filter, the same shape as IFileProvider.
 */
namespace ConsoleHoster.Common.Model
{
    public interface ISaveDestinationProvider : IProvider<string, string>
    {
        string Filter { get; set; }
    }
}
