// Stand-in for the maker's core library: device groups.
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Devices
{
    /// <summary>
    /// A named folder of primary devices below the device manager.
    /// </summary>
    public class MonDeviceGroup : MonDeviceGroupBase
    {
        [JsonConstructor]
        private MonDeviceGroup() : base(null)
        {
        }

        public MonDeviceGroup(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.DeviceGroup;
    }
}
