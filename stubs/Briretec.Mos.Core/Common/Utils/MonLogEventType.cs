// Stand-in for the maker's common library: severity of a log event.
namespace Briretec.Common.Utils
{
    /// <summary>
    /// Severity of an event in a log, from the least to the most serious.
    /// </summary>
    public enum MonLogEventType
    {
        Information,
        Warning,
        Error,
        Critical,
        Fatal
    }
}
