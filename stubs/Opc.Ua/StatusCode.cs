// Stand-in for the OPC UA SDK: result codes.
using System;
using System.Linq;
using System.Reflection;

namespace Opc.Ua
{
    /// <summary>
    /// An OPC UA result code (see <see cref="StatusCodes"/>); the top two bits say good, uncertain or bad.
    /// Made implicitly from a <see cref="uint"/>, so it compares directly with the <see cref="StatusCodes"/> constants.
    /// </summary>
    public readonly struct StatusCode : IEquatable<StatusCode>
    {
        public StatusCode(uint code)
        {
            Code = code;
        }

        public uint Code { get; }

        public static bool IsGood(StatusCode code) => (code.Code & 0xC0000000) == 0;

        public static bool IsBad(StatusCode code) => (code.Code & 0x80000000) != 0;

        public static implicit operator StatusCode(uint code) => new StatusCode(code);

        public static explicit operator uint(StatusCode code) => code.Code;

        public bool Equals(StatusCode other) => Code == other.Code;

        public override bool Equals(object obj) => obj is StatusCode other && Equals(other);

        public override int GetHashCode() => Code.GetHashCode();

        public static bool operator ==(StatusCode a, StatusCode b) => a.Code == b.Code;

        public static bool operator !=(StatusCode a, StatusCode b) => a.Code != b.Code;

        /// <summary>The symbolic name from <see cref="StatusCodes"/>, or the code in hex.</summary>
        public override string ToString()
        {
            var code = Code;
            var field = typeof(StatusCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.IsLiteral && (uint)x.GetRawConstantValue() == code);
            return field?.Name ?? $"0x{code:X8}";
        }
    }
}
