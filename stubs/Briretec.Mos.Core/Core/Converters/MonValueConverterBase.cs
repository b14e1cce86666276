// Stand-in for the maker's core library: value converters of tags and time series.
using System;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Converters
{
    /// <summary>
    /// Base of the converters: a tracked object held by its owner (replaced as a whole through
    /// SetValueConverter), converting scalars and arrays element by element.
    /// </summary>
    public abstract class MonValueConverterBase : MonTrackingObject, IMonValueConverterPrototype
    {
        /// <param name="settings">With Validation, setters refuse invalid values.</param>
        protected MonValueConverterBase(MonPrototypeSettings settings)
        {
            Settings = settings;
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        public override MonIdBase GetId() => new MonTextId("Converter");

        [JsonIgnore]
        public abstract string DisplayText { get; }

        protected bool ValidationEnabled => Settings.HasFlag(MonPrototypeSettings.Validation);

        public object Convert(object rawValue) => Map(rawValue, ConvertScalar);

        public object ConvertBack(object value) => Map(value, ConvertBackScalar);

        protected abstract object ConvertScalar(object rawValue);

        protected abstract object ConvertBackScalar(object value);

        /// <summary>
        /// Sets a property the display text depends on.
        /// </summary>
        protected void SetTextProperty<T>(ref T field, T value, string propertyName)
        {
            if (SetProperty(ref field, value, propertyName))
            {
                OnPropertyChanged(nameof(DisplayText));
            }
        }

        protected static double ToDouble(object value) =>
            System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);

        private static object Map(object value, Func<object, object> convert)
        {
            if (value is Array source)
            {
                object[] result = new object[source.Length];
                for (int i = 0; i < source.Length; i++)
                {
                    result[i] = convert(source.GetValue(i));
                }
                return result;
            }
            return value == null ? null : convert(value);
        }

        public override string ToString() => DisplayText;
    }
}
