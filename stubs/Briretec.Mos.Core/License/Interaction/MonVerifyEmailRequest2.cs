// Stand-in for the maker's licensing library: the request that sends an e-mail verification code.
using Briretec.Mos.License.Models;

namespace Briretec.Mos.License.Interaction
{
    /// <summary>
    /// Sends the verification code the licence holder received by e-mail.
    /// </summary>
    public class MonVerifyEmailRequest2 : MonWebApiRequest2
    {
        public MonVerifyEmailRequest2(MonActivationId[] activationIds, MonEmailAddress email, string code) : base(activationIds, email)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
