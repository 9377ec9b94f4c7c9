/*
 * Declares a string-to-string provider that also carries a settable filter string.
 */
namespace ConsoleHoster.Common.Model
{
    public interface IFileProvider : IProvider<string, string>
    {
        string Filter { get; set; }
    }
}
