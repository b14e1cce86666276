/*
 * Supplies the converter's runtime class name as the comparison key for value-converter owner
 * rows, with one shared static instance.
 */
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter
{
    public class MonValueConverterColumnComparer : MonCustomPathTextComparer<IMonValueConverterOwnerCollectionItemViewModel<IMonValueConverterOwner>>
    {
        public static readonly MonValueConverterColumnComparer Instance = new MonValueConverterColumnComparer();

        /// <summary>
        /// A null row, a row without a model, or a model without a converter all yield null;
        /// otherwise the key is the short class name, without namespace.
        /// </summary>
        protected override string ExtractComparable(IMonValueConverterOwnerCollectionItemViewModel<IMonValueConverterOwner> element)
        {
            if (element == null)
            {
                return null;
            }
            return element.Model?.ValueConverter?.GetType().Name;
        }
    }
}
