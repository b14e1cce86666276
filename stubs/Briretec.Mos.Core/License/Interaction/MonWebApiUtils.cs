// Stand-in for the maker's licensing library: calls of the licence web API.
using System;
using System.Threading;
using System.Threading.Tasks;
using Briretec.Mos.License.Interaction2;
using Briretec.Mos.License.Models;

namespace Briretec.Mos.License.Interaction
{
    /// <summary>
    /// The licence web API of this build: it contacts nothing and refuses every request, so no
    /// licence key is ever made.
    /// </summary>
    public static class MonWebApiUtils
    {
        /// <summary>
        /// Answers a refusal (status Error) for any route and request after checking its arguments.
        /// </summary>
        public static Task<MonWebApiResponse2> DoRequestAsync(string route, MonWebApiRequest2 request, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(route)) throw new ArgumentException("No route given.", nameof(route));
            if (request == null) throw new ArgumentNullException(nameof(request));
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(new MonWebApiResponse2
            {
                Status = MonResponseStatus2.Error,
                IssueType = MonResponseIssueType2.None,
                Message = $"The request \"{route}\" was refused: this build has no licensing service, so products cannot be activated."
            });
        }
    }
}
