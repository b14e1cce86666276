// Stand-in for the maker's licensing library: the request that checks the e-mail of an activation.
using Briretec.Mos.License.Models;

namespace Briretec.Mos.License.Interaction
{
    /// <summary>
    /// Asks the licence web API whether the e-mail address may activate the given ids.
    /// </summary>
    public class MonCheckEmailRequest2 : MonWebApiRequest2
    {
        public MonCheckEmailRequest2(MonActivationId[] activationIds, MonEmailAddress email) : base(activationIds, email)
        {
        }
    }
}
