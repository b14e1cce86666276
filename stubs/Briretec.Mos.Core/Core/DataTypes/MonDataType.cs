// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// A data type of a value. Every type exists once (see <see cref="DataTypes"/>), so types compare
    /// by reference; JSON stores the <see cref="Name"/> and reads back the same instance.
    /// </summary>
    [JsonConverter(typeof(MonDataTypeJsonConverter))]
    public abstract class MonDataType
    {
        private static readonly Dictionary<string, MonDataType> _dataTypes = new Dictionary<string, MonDataType>(StringComparer.OrdinalIgnoreCase);

        public static readonly MonDataType Boolean = Register(new MonScalarBooleanDataType());
        public static readonly MonDataType Byte = Register(new MonScalarByteDataType());
        public static readonly MonDataType Word = Register(new MonScalarWordDataType());
        public static readonly MonDataType Dword = Register(new MonScalarDwordDataType());
        public static readonly MonDataType Qword = Register(new MonScalarQwordDataType());
        public static readonly MonDataType Int = Register(new MonScalarIntDataType());
        public static readonly MonDataType Dint = Register(new MonScalarDintDataType());
        public static readonly MonDataType Long = Register(new MonScalarLongDataType());
        public static readonly MonDataType Float = Register(new MonScalarFloatDataType());
        public static readonly MonDataType Double = Register(new MonScalarDoubleDataType());
        public static readonly MonDataType DateTime = Register(new MonScalarDateTimeDataType());
        public static readonly MonDataType String = Register(new MonAsciiStringDataType());

        static MonDataType()
        {
            // One array type per scalar type: "INT[]" and so on.
            foreach (MonDataType scalar in _dataTypes.Values.ToList())
            {
                Register(new MonArrayDataType(scalar));
            }
        }

        /// <summary>
        /// All data types by name.
        /// </summary>
        public static IReadOnlyDictionary<string, MonDataType> DataTypes => _dataTypes;

        private static MonDataType Register(MonDataType type)
        {
            _dataTypes.Add(type.Name, type);
            return type;
        }

        /// <summary>
        /// Returns the type with the given name (case ignored) or throws <see cref="FormatException"/>.
        /// </summary>
        public static MonDataType Parse(string name)
        {
            if (TryParse(name, out MonDataType type))
            {
                return type;
            }
            throw new FormatException($"Unknown data type '{name}'.");
        }

        public static bool TryParse(string name, out MonDataType type)
        {
            type = null;
            return name != null && _dataTypes.TryGetValue(name.Trim(), out type);
        }

        /// <summary>
        /// Name of the type as shown and parsed, e.g. "DINT" or "DINT[]".
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// CLR type of one value (of one element for arrays).
        /// </summary>
        public abstract Type ElementClrType { get; }

        public virtual bool IsArray => false;

        /// <summary>
        /// True for numbers and arrays of numbers.
        /// </summary>
        public virtual bool IsNumberOrNumericArray => false;

        /// <summary>
        /// Size of one element in bytes.
        /// </summary>
        public abstract int GetSingleSize();

        /// <summary>
        /// Converts a value (text, number or array) to this type. A strict conversion refuses any
        /// loss (e.g. "1.5" to an integer); a loose one rounds. Throws <see cref="OverflowException"/>
        /// when the value is out of range and <see cref="InvalidCastException"/> when it cannot be
        /// converted.
        /// </summary>
        public virtual object ConvertValueFrom(object value, bool isStrict)
        {
            if (value == null)
            {
                throw new InvalidCastException("No value.");
            }
            if (value is Array)
            {
                throw new InvalidCastException($"An array cannot be converted to {Name}.");
            }
            try
            {
                return ConvertScalar(value, isStrict);
            }
            catch (FormatException e)
            {
                throw new InvalidCastException(e.Message, e);
            }
        }

        /// <summary>
        /// Converts one non-null, non-array value.
        /// </summary>
        protected abstract object ConvertScalar(object value, bool isStrict);

        public override string ToString() => Name;
    }
}
