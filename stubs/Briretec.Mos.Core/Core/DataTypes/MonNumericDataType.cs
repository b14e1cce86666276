// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using System.Globalization;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// Base of the numeric types: conversion through <see cref="decimal"/> (or <see cref="double"/>
    /// for the floating-point types) with range checks.
    /// </summary>
    public abstract class MonNumericDataType : MonDataType
    {
        public override bool IsNumberOrNumericArray => true;

        protected override object ConvertScalar(object value, bool isStrict)
        {
            if (ElementClrType == typeof(float) || ElementClrType == typeof(double))
            {
                double d = value is string s
                    ? double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)
                    : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (ElementClrType == typeof(float))
                {
                    if (!double.IsInfinity(d) && Math.Abs(d) > float.MaxValue)
                    {
                        throw new OverflowException($"{d} is out of the range of {Name}.");
                    }
                    return (float)d;
                }
                return d;
            }

            decimal m;
            if (value is string text)
            {
                m = decimal.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else if (value is bool b)
            {
                m = b ? 1 : 0;
            }
            else
            {
                m = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            if (m != decimal.Truncate(m))
            {
                if (isStrict)
                {
                    throw new InvalidCastException($"{value} is not an integer value of {Name}.");
                }
                m = Math.Round(m, MidpointRounding.AwayFromZero);
            }
            // Convert.ChangeType throws OverflowException when m does not fit.
            return Convert.ChangeType(m, ElementClrType, CultureInfo.InvariantCulture);
        }
    }
}
