// Stand-in for the maker's client library: which part of the server's event log a request asks for.
namespace Briretec.Mos.Core.Interaction
{
    /// <summary>
    /// First: every event the server keeps; New: only the events after a given time.
    /// </summary>
    public enum MonEventLogRequestMode
    {
        First,
        New
    }
}
