// Stand-in for the maker's core library: object model interfaces.
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Transactions;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Root of one loaded configuration: holds the managers (its children) and the change tracker
    /// that records the edits of every object attached below it.
    /// </summary>
    public interface IMonContext : IMonSummaryTrackingObject
    {
        MonChangeTracker ChangeTracker { get; }
        MonDeviceManager DeviceManager { get; }
        MonTagManager TagManager { get; }
        MonScriptManager ScriptManager { get; }
        MonStoreManager StoreManager { get; }
        MonTimeSeriesManager TimeSeriesManager { get; }
        MonSecurityManager SecurityManager { get; }
        MonOpcUaManager OpcUaManager { get; }
    }
}
