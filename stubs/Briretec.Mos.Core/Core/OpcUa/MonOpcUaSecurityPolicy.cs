// Stand-in for the maker's core library: one security policy of the OPC UA server.
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// Whether the OPC UA server offers one security policy, and with which message security mode.
    /// Edits are tracked (undoable) once the policy belongs to an attached manager.
    /// </summary>
    public class MonOpcUaSecurityPolicy : MonTrackingObject
    {
        private readonly string _name;
        private bool _isEnabled;
        private MonOpcUaSecurityPolicyMode _mode;

        public MonOpcUaSecurityPolicy(string name, bool isEnabled, MonOpcUaSecurityPolicyMode mode)
        {
            _name = name;
            _isEnabled = isEnabled;
            _mode = mode;
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        [JsonProperty]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        [JsonProperty]
        public MonOpcUaSecurityPolicyMode Mode
        {
            get => _mode;
            set => SetProperty(ref _mode, value);
        }

        public override MonIdBase GetId() => new MonTextId(_name);

        /// <summary>
        /// Takes over the settings of <paramref name="other"/> (configuration reload).
        /// </summary>
        internal void CopyFrom(MonOpcUaSecurityPolicy other)
        {
            IsEnabled = other.IsEnabled;
            Mode = other.Mode;
        }

        /// <summary>
        /// Makes this policy a part of <paramref name="owner"/> (its parent for the change tracker).
        /// </summary>
        internal void AttachTo(MonTrackingObject owner) => Attach(owner, null);
    }
}
