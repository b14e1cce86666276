// Stand-in for the maker's licensing library: status of a licence web API answer.
namespace Briretec.Mos.License.Interaction2
{
    /// <summary>
    /// How the licence web API judged a request.
    /// </summary>
    public enum MonResponseStatus2
    {
        Success,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// Which part of a request an answer is about.
    /// </summary>
    public enum MonResponseIssueType2
    {
        None,
        Email,
        ActivationId,
        DeviceId
    }
}
