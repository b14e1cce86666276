// Stand-in for the maker's licensing library: the request that activates a product for a device.
using Briretec.Mos.License.Models;

namespace Briretec.Mos.License.Interaction
{
    /// <summary>
    /// Asks the licence web API for a licence of the given ids bound to a device id.
    /// </summary>
    public class MonActivationRequest2 : MonWebApiRequest2
    {
        public MonActivationRequest2(MonActivationId[] activationIds, MonEmailAddress email, MonDeviceId deviceId) : base(activationIds, email)
        {
            DeviceId = deviceId;
        }

        public MonDeviceId DeviceId { get; }
    }
}
