/*
 * Collects the OPC UA nodes chosen for import and writes them out as a CSV tag list. The items
 * live in a hash set, so adding an item that is already present is ignored, and AddItems reports
 * only the newly added items through CollectionChanged. SaveToCsvAsync turns each item's handle
 * path into a tag name and a dotted tag group. It then builds an OPC UA address from the item's
 * node id and writes one fully quoted record per item.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using Briretec.Mos.Core.CsvAction;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.OpcUaClient.Addresses;
using Briretec.Mos.Devices.Runtime.OpcUaClient;
using MoreLinq;
using Opc.Ua;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public class MonOpcUaCsvImportModel : INotifyCollectionChanged
    {
        public const string DEFAULT_FILE_NAME = "opc_ua_vars";

        public const string VARIABLE_GROUP_PREFIX = "g";

        /// <summary>
        /// Uniqueness follows the item model's equality, and the enumeration order of this set
        /// decides the row order in the CSV.
        /// </summary>
        private readonly HashSet<MonOpcUaCsvImportItemModel> _imports
            = new HashSet<MonOpcUaCsvImportItemModel>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void AddItems(IEnumerable<MonOpcUaCsvImportItemModel> items)
        {
            List<MonOpcUaCsvImportItemModel> realItems
                = new List<MonOpcUaCsvImportItemModel>();

            foreach (MonOpcUaCsvImportItemModel item in items)
            {
                if (_imports.Contains(item)) continue;

                _imports.Add(item);
                realItems.Add(item);
            }

            // The event is raised even when nothing new was added, and in that case it carries an
            // empty list.
            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add, realItems));
        }

        public void RemoveItems(IEnumerable<MonOpcUaCsvImportItemModel> items)
        {
            // A whole-set removal is assumed when the counts match and the items equal the set.
            // Unlike AddItems, no CollectionChanged event is raised here.
            if(_imports.Count == items.Count() && _imports.SetEquals(items))
                _imports.Clear();
            else
            {
                items.ForEach(x=> _imports.Remove(x));
            }
        }

        public async Task SaveToCsvAsync(string filePath, string deviceGroup, string deviceName)
        {
            List<MonCsvTag> csvTag = new List<MonCsvTag>();

            foreach (MonOpcUaCsvImportItemModel item in _imports)
            {
                MonTextIdValidator validator = new MonTextIdValidator();
                // The last handle in the path becomes the tag, and all the earlier handles form
                // the tag group.
                MonOpcUaItemHandle[] path = item.Handle.GeneratePath();

                string tag = path.Last().DisplayText;
                // Ancestors that are not organizing get the g prefix, and the validator corrects
                // each segment before the segments are joined with dots. For a path A
                // (organizing), B (not organizing), C, the group is A.gB before correction and the
                // tag is C.
                string tagGroup = string.Join(".", path.SkipLastN(1).Select(x =>
                    new MonTextId((!x.IsOrganizing ? VARIABLE_GROUP_PREFIX : string.Empty) + x.DisplayText)).Select(x =>
                    (MonTextId)((MonPropertyValidatorBase)validator).CorrectValue(new object(), x)).Select(x => x.Text).ToArray());

                MonTextId tagId = (MonTextId)((MonPropertyValidatorBase)validator).CorrectValue(new object(), new MonTextId(tag));

                // The node id is cast to NodeId, and a missing data type falls back to String.
                IMonOpcUaClientDataAddressPrototype address = MonOpcUaClientUtils.CreateAddressByNodeId((NodeId)item.NodeId);
                address.DataType = item.DataType ?? MonDataType.String;

                // The update rate of 500 and the change trigger of 0 are fixed for every record,
                // and a null device group or device name becomes empty text.
                csvTag.Add(new MonCsvTag
                {
                    TagGroup = tagGroup,
                    Tag = tagId.Text,
                    DeviceGroup = deviceGroup ?? string.Empty,
                    Device = deviceName ?? string.Empty,
                    Address = address.ToString(),
                    UpdateRate = 500,
                    Access = item.Access,
                    Converter = string.Empty,
                    Comment = string.Empty,
                    ChangeTrigger = 0
                });
            }

            // Invariant culture and quoting on every field keep the output the same whatever the
            // machine's locale or the characters in the values.
            CsvConfiguration config = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = ",",
                ShouldQuote = a => true
            };

            // FileMode.Create replaces any existing file at this path.
            using (FileStream file = new FileStream(filePath, FileMode.Create))
            using (StreamWriter writer = new StreamWriter(file))
            using (CsvWriter csv = new CsvWriter(writer, config, false))
                await csv.WriteRecordsAsync(csvTag);
        }

        public IEnumerable<MonOpcUaCsvImportItemModel> Items => _imports;
    }
}
