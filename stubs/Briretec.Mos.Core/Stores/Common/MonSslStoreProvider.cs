// Stand-in for the maker's store library: stores on a database server.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;

namespace Briretec.Mos.Stores.Common
{
    /// <summary>
    /// A database store whose server may also accept the operating system's login instead of a
    /// user name and password. TRuntime and TPrototype name the server-side runtime interface and
    /// settings record of the kind; the admin only edits the settings.
    /// </summary>
    public abstract class MonSslStoreProvider<TRuntime, TPrototype> : MonRemoteStoreProvider
    {
        private bool _useCredentials = true;

        protected MonSslStoreProvider(MonTextId id, int defaultPort) : base(id, defaultPort)
        {
        }

        /// <summary>
        /// True: log in with Username/Password; false: integrated (Windows) authentication.
        /// </summary>
        [Category("Connection")]
        [DisplayName("Authentication")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public bool UseCredentials
        {
            get => _useCredentials;
            set => SetProperty(ref _useCredentials, value);
        }
    }
}
