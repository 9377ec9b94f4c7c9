/*
 * Declares loading an XDocument from a path and storing one to a path.
 */
using System.Xml.Linq;

namespace ConsoleHoster.Common.Model
{
    public interface IXmlStorage
    {
        XDocument LoadXDocument(string argPath);
        void StoreXDocument(XDocument argXmlDocument, string argPath);
    }
}
