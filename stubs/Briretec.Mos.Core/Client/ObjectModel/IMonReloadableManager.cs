// Stand-in for the maker's client library: how a manager takes over freshly loaded content.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Client.ObjectModel
{
    /// <summary>
    /// Implemented by the managers of the object model. When the client reloads the configuration
    /// (reconnect, configuration upload) it deserializes a new manager and hands it to the manager
    /// already shown, which moves the loaded content into itself, so the documents bound to it keep
    /// their model. Runs with the change tracker suspended.
    /// </summary>
    public interface IMonReloadableManager
    {
        void ReplaceContent(IMonManager loaded);
    }
}
