// Stand-in for the maker's store library: connector requesters.
namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A requester whose query (or request) may be written as a Scriban template.
    /// </summary>
    public interface IMonCommonCustomQueryTemplate
    {
        /// <summary>The template; null or blank when the requester builds its query from its settings.</summary>
        string Template { get; set; }
    }
}
