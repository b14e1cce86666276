// Stand-in for the maker's licensing library: an answer of the licence web API.
namespace Briretec.Mos.License.Interaction2
{
    /// <summary>
    /// Status, the part of the request it is about, and the text to show.
    /// </summary>
    public class MonWebApiResponse2
    {
        public MonResponseStatus2 Status { get; set; }

        public MonResponseIssueType2 IssueType { get; set; }

        public string Message { get; set; }
    }
}
