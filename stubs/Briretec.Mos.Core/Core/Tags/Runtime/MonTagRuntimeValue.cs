// Stand-in for the maker's core library: runtime values of tags.
using System;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Core.Tags.Runtime
{
    /// <summary>
    /// A tag's value at runtime: the value clients see, the raw value of the device, the status
    /// and the UTC time of the last update.
    /// </summary>
    public sealed class MonTagRuntimeValue
    {
        public MonTagRuntimeValue(object value, object rawValue, MonRuntimeValueStatus status, DateTime utcTime)
        {
            Value = value;
            RawValue = rawValue;
            Status = status;
            UtcTime = utcTime;
        }

        public object Value { get; }
        public object RawValue { get; }
        public MonRuntimeValueStatus Status { get; }
        public DateTime UtcTime { get; }

        /// <summary>
        /// The value after a client wrote <paramref name="value"/> to the tag: converted to the tag's
        /// data type (strictly if the tag is strict) and passed back through the converter and into the
        /// address's data type to give the raw value. Throws <see cref="OverflowException"/> or <see cref="InvalidCastException"/> when
        /// the value does not fit.
        /// </summary>
        public static MonTagRuntimeValue FromWrite(MonTag tag, object value, DateTime utcTime)
        {
            MonDataType type = tag.DataType ?? tag.DataAddress?.DataType;
            object typed = type == null ? value : type.ConvertValueFrom(value, tag.IsStrict);
            object raw = tag.ValueConverter == null ? typed : tag.ValueConverter.ConvertBack(typed);
            if (tag.DataAddress?.DataType != null)
            {
                raw = tag.DataAddress.DataType.ConvertValueFrom(raw, false);
            }
            return new MonTagRuntimeValue(typed, raw, MonRuntimeValueStatus.Good, utcTime);
        }
    }
}
