// Stand-in for the maker's core library: statuses of tag values.
using Briretec.Mos.Core.DataSources;

namespace Briretec.Mos.Core.Tags.Model
{
    /// <summary>
    /// The statuses a tag value may carry besides plain Good/Bad. "Model" statuses are the ones
    /// raised while converting a value between the tag's data type and the device's.
    /// </summary>
    public static class MonTagRuntimeValueStatus
    {
        public static readonly MonRuntimeValueStatus StatusModelValueOverflow = new MonRuntimeValueStatus(0x80010001, "Bad: value out of range");
        public static readonly MonRuntimeValueStatus StatusModelValueCannotConvert = new MonRuntimeValueStatus(0x80010002, "Bad: value cannot be converted");
        public static readonly MonRuntimeValueStatus StatusModelFatalError = new MonRuntimeValueStatus(0x80010003, "Bad: fatal error");
        public static readonly MonRuntimeValueStatus StatusNoDevice = new MonRuntimeValueStatus(0x808A0000, "Bad: no device attached");
    }
}
