/*
 * Loader placeholder item: flagged as a loader, titled from a fixed loading resource, with
 * everything else null.
 */
using Briretec.Mos.Administrator.Properties;

namespace Briretec.Mos.Administrator.Mvvm.Trees.Model
{
    public sealed class MonLazyLoaderModel : MonLazyTreeItemModelBase
    {
        public MonLazyLoaderModel() : base(true, null, x => Resources.Text_MonLazyLoaderModel_Loading, null, null, null, null)
        {
        }
    }
}
