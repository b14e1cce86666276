// Stand-in for the maker's core library: quality of a runtime value.
using Newtonsoft.Json;

namespace Briretec.Mos.Core.DataSources
{
    /// <summary>
    /// Quality of a value read or written at runtime: a code whose two top bits give the severity
    /// (00 good, 01 uncertain, 10/11 bad, as in OPC UA) and a text shown to the user.
    /// </summary>
    public sealed class MonRuntimeValueStatus
    {
        private const uint SEVERITY_MASK = 0xC0000000;
        private const uint SEVERITY_UNCERTAIN = 0x40000000;

        public static readonly MonRuntimeValueStatus Good = new MonRuntimeValueStatus(0x00000000, "Good");
        public static readonly MonRuntimeValueStatus Uncertain = new MonRuntimeValueStatus(0x40000000, "Uncertain");
        public static readonly MonRuntimeValueStatus Bad = new MonRuntimeValueStatus(0x80000000, "Bad");

        public MonRuntimeValueStatus(uint code) : this(code, null)
        {
        }

        [JsonConstructor]
        public MonRuntimeValueStatus(uint code, string text)
        {
            Code = code;
            Text = text;
        }

        public uint Code { get; }

        /// <summary>
        /// Text shown to the user; null shows the severity and the code.
        /// </summary>
        public string Text { get; }

        public bool IsGood() => (Code & SEVERITY_MASK) == 0;

        public bool IsUncertain() => (Code & SEVERITY_MASK) == SEVERITY_UNCERTAIN;

        public bool IsBad() => (Code & 0x80000000) != 0;

        public override bool Equals(object obj) => obj is MonRuntimeValueStatus other && other.Code == Code;

        public override int GetHashCode() => Code.GetHashCode();

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return Text;
            }
            string severity = IsGood() ? "Good" : IsUncertain() ? "Uncertain" : "Bad";
            return (Code & 0x3FFFFFFF) == 0 ? severity : $"{severity} (0x{Code:X8})";
        }
    }
}
