/*
 * Wraps an Influx connector tag address prototype as an editable object that raises change
 * notifications. FieldKey and DataType read and write straight through to the wrapped prototype,
 * and each write raises PropertyChanged. The tag tuples are copied into a separate TagSet list at
 * construction, and AddTag and the remove methods edit that list. Two static tables, named in the
 * class attribute, give metadata for each property and the order the properties are shown in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Stores.Influx.DataAddresses;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model
{
    /// <summary>
    /// The attribute finds the metadata dictionary and the order list by these nameof strings, so
    /// renaming either static field keeps the link.
    /// </summary>
    [MonObjectMetadata(
        typeof(MonInfluxConnectorAddressWrapper),
        nameof(InfluxConnectorAddressWrapperProperties),
        nameof(InfluxConnectorAddressWrapperPropertiesOrder))]
    public class MonInfluxConnectorAddressWrapper : INotifyPropertyChanged
    {
        /// <summary>
        /// The setters change this prototype in place, so anyone else holding it sees the edits.
        /// </summary>
        private readonly MonInfluxConnectorTagAddressPrototype _initial;

        public MonInfluxConnectorAddressWrapper(MonInfluxConnectorTagAddressPrototype initial)
        {
            _initial = initial ?? throw new ArgumentNullException(nameof(initial));

            // Only children of the tuple type are kept, and a null ChildPrototypes gives an empty
            // set instead of throwing.
            MonInfluxConnectorTagAddressTuplePrototype[] initialTagSet = _initial.ChildPrototypes?.OfType<MonInfluxConnectorTagAddressTuplePrototype>().ToArray()
                                                                         ?? Array.Empty<MonInfluxConnectorTagAddressTuplePrototype>();
            // TagSet is a new list holding the same tuple objects, and this class never writes it
            // back to the prototype's children.
            this.TagSet = new List<MonInfluxConnectorTagAddressTuplePrototype>(initialTagSet);
        }

        [DisplayName("Field Name")]
        public string FieldKey
        {
            get => _initial.FieldKey;
            set
            {
                _initial.FieldKey = value;
                // The event is raised after the write, so listeners that read FieldKey get the new
                // value.
                RaisePropertyChanged();
            }
        }

        [DisplayName("Data Type")]
        public Briretec.Mos.Core.DataTypes.MonDataType DataType
        {
            get => _initial.DataType;
            set
            {
                _initial.DataType = value;
                RaisePropertyChanged();
            }
        }

        public List<MonInfluxConnectorTagAddressTuplePrototype> TagSet { get; }

        public MonInfluxConnectorTagAddressTuplePrototype AddTag()
        {
            // Each new tuple is built with deep-with-validation settings and added at the end of
            // TagSet.
            MonInfluxConnectorTagAddressTuplePrototype newTag = new MonInfluxConnectorTagAddressTuplePrototype(MonPrototypeSettings.DeepWithValidation);
            this.TagSet.Add(newTag);
            return newTag;
        }

        public void RemoveTag(MonInfluxConnectorTagAddressTuplePrototype tag)
        {
            // Removes only the first entry equal to tag, and a tag not in the list leaves the list
            // unchanged.
            this.TagSet.Remove(tag);
        }

        public void RemoveTags(IEnumerable<MonInfluxConnectorTagAddressTuplePrototype> tags)
        {
            this.TagSet.RemoveRange(tags);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static readonly Dictionary<string, MonObjectPropertyMetadata> InfluxConnectorAddressWrapperProperties = new Dictionary<string, MonObjectPropertyMetadata>() {
            { nameof(FieldKey), new MonObjectPropertyMetadata(true, Core.Metadata.MonGuiEditorOptions.None) },
            { nameof(DataType), new MonObjectPropertyMetadata(true, Core.Metadata.MonGuiEditorOptions.None) },
            { nameof(TagSet), new MonObjectPropertyMetadata(true, Core.Metadata.MonGuiEditorOptions.None) },
        };

        public static readonly List<string> InfluxConnectorAddressWrapperPropertiesOrder = new List<string>() {
            nameof(FieldKey),
            nameof(DataType),
            nameof(TagSet),
        };
    }
}
