// Stand-in for the maker's core library: the tags of a configuration.
using System.Globalization;
using System.IO;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Core.ObjectModel;
using CsvHelper;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// Root of the tag tree of a configuration (id "Tags", the "Tags" section of the configuration).
    /// </summary>
    public class MonTagManager : MonTagGroupBase, IMonManager, IMonReloadableManager
    {
        public MonTagManager() : base(new MonTextId("Tags"))
        {
        }

        public override MonObjectType ObjectType => MonObjectType.TagManager;

        public void ReplaceContent(IMonManager loaded) => TakeContent((MonTagManager)loaded);

        /// <summary>
        /// CSV text (header row, then one row per tag, see <see cref="CsvAction.MonCsvTag"/>) of the tags of
        /// a group and its sub-groups; <see cref="IMonTagGroup.ImportCsv"/> reads it back.
        /// </summary>
        public static string ExportCsv(IMonTagGroup group)
        {
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new CsvWriter(text, CreateCsvConfiguration()))
            {
                writer.WriteRecords(((MonTagGroupBase)group).ExportCsvRows());
            }
            return text.ToString();
        }
    }
}
