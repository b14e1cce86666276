/*
 * Pairs a list of items with the clipboard operation applied to them and a string-keyed bag of
 * extras, all fixed at construction; a null bag becomes an empty dictionary.
 */
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonClipboardData<T>
    {
        public MonClipboardData(IList<T> data, MonClipboardOperation operation, IDictionary<string, object> bag)
        {
            Data = data;
            Operation = operation;            
            Bag = bag ?? new Dictionary<string, object>();
        }

        public IList<T> Data { get; private set; }

        public MonClipboardOperation Operation { get; private set; }

        public IDictionary<string, object> Bag { get; private set; }
    }
}
