// Stand-in for the maker's licensing library: the common part of the licence web API requests.
using System;
using System.Linq;

namespace Briretec.Mos.License.Models
{
    /// <summary>
    /// Activation ids and e-mail address every licence web API request carries.
    /// </summary>
    public abstract class MonWebApiRequest2
    {
        protected MonWebApiRequest2(MonActivationId[] activationIds, MonEmailAddress email)
        {
            ActivationIds = activationIds?.ToArray() ?? Array.Empty<MonActivationId>();
            Email = email;
        }

        public MonActivationId[] ActivationIds { get; }

        public MonEmailAddress Email { get; }
    }
}
