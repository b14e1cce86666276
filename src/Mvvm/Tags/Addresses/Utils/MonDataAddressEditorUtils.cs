/*
 * Builds the text shown for a data type in address editors. Array type names have their brackets
 * replaced by a word, and scalar names get a suffix with the bit width and kind, computed from the
 * type's single-element size.
 */
using System;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Utils
{
    public static class MonDataAddressEditorUtils
    {
        /// <summary>
        /// Every suffix constant starts with a space because it is appended straight after the type
        /// name.
        /// </summary>
        private const string ARRAY_DATA_TYPE_EDITOR_POSTFIX = " ARRAY";
        private const string UNSIGNED_INTEGRAL_BIT_FORMAT = " ({0}-bit unsigned integer)";
        private const string SIGNED_INTEGRAL_BIT_FORMAT = " ({0}-bit signed integer)";
        private const string FLOATING_POINT_BIT_FORMAT = " ({0}-bit floating-point)";

        /// <summary>
        /// Array detection only looks for "[]" in the name; each occurrence becomes " ARRAY" and no
        /// bit-width suffix is added. Any other type goes to the scalar description, so it throws
        /// unless it is one of the listed kinds.
        /// </summary>
        public static string GetDisplayString(this MonDataType type)
        {
            if (type.Name.Contains("[]"))
            {
                return type.Name.Replace("[]", ARRAY_DATA_TYPE_EDITOR_POSTFIX);
            }

            return type.Name + GetScalarDataTypeDescription(type);
        }

        /// <summary>
        /// The bit width is GetSingleSize() times eight, so a signed type with a single size of 4
        /// yields " (32-bit signed integer)". Strings, bytes, date-times and booleans get an empty
        /// suffix.
        /// </summary>
        public static string GetScalarDataTypeDescription(this MonDataType type)
        {
            switch (type)
            {
                case MonAsciiStringDataType _:
                    return string.Empty;

                case MonScalarByteDataType _:
                    return string.Empty;

                case MonScalarDoubleDataType _:
                    return string.Format(FLOATING_POINT_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarDwordDataType _:
                    return string.Format(UNSIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarDintDataType _:
                    return string.Format(SIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarFloatDataType _:
                    return string.Format(FLOATING_POINT_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarWordDataType _:
                    return string.Format(UNSIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarIntDataType _:
                    return string.Format(SIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarLongDataType _:
                    return string.Format(SIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarQwordDataType _:
                    return string.Format(UNSIGNED_INTEGRAL_BIT_FORMAT, type.GetSingleSize() * 8);

                case MonScalarDateTimeDataType _:
                    return string.Empty;

                case MonScalarBooleanDataType _:
                    return string.Empty;

                default:
                    throw new ArgumentException(@"type");
            }
        }
    }
}
