// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Marks the top-level node of one area of the configuration (devices, tags, scripts, stores,
    /// time series, security, OPC UA). Managers are children of the context and cannot be edited
    /// as objects themselves.
    /// </summary>
    public interface IMonManager : IMonSummaryTrackingObject
    {
    }
}
