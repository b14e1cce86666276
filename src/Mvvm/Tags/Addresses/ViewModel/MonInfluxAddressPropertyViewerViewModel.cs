/*
 * Supplies the property-page layout and the two custom editors used when an Influx address wrapper
 * is shown in a property viewer. The base class builds the standard editors.
 * GeneratePropertyEditor then appends a data-type combo box row for DataType and an embedded
 * tag-set list row for TagSet. The tag-set list gets its data from an adapter that follows this
 * viewer's SelectedObject stream.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime.DataAddress;
using Briretec.Mos.Stores.Connectors;
using Briretec.Mos.Stores.Influx.DataAddresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonInfluxAddressPropertyViewerViewModel : MonPropertyViewerViewModel
    {
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // Uses the same layout helper as the tag-set list adapter, but passes 3 and true here
            // where the adapter passes 10 and false.
            MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 3, true);
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, 
            MonPropertyViewerObjectInfo model, 
            MonPropertyViewerPropertyInfo property,
            List<MonPropertyRow> rows,
            int editorCount)
        {
            // The base call runs first for every property, and the switch only adds extra rows, so
            // every property other than DataType and TagSet gets just the base editors.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // Matching on nameof keeps these cases tied to the wrapper's property names if those
            // are renamed.
            switch (property.Descriptor.Name)
            {
                case nameof(MonInfluxConnectorAddressWrapper.DataType):
                    rows.Add(new MonPropertyRow(CreateDataTypeEditor(bound, property)));
                break;
                
                case nameof(MonInfluxConnectorAddressWrapper.TagSet):
                    rows.Add(new MonPropertyRow(CreateTagSetEditor(bound)));
                break;
            }
        }

        private MonPropertyRow CreateDataTypeEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            // The row starts with the property's display label, and the combo box added below sits
            // after it.
            MonPropertyRow row = new MonPropertyRow
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var comboBox = new MonPropertyViewerDataTypeComboBoxViewModel<MonInfluxConnectorAddressWrapper>(MonStandardEditorBuilderBase.DataTypeItems);
            comboBox.SetBound(bound);
            // The accessor turns every DataType change into a Unit refresh signal, reads and
            // writes DataType directly, and passes null for its last two arguments.
            comboBox.Initialize(new MonInputPropertyAccessor<MonInfluxConnectorAddressWrapper, MonDataType>(
                x => x.WhenAnyValue(y => y.DataType).Select(y => Unit.Default),
                x => x.DataType,
                (prot, value) => prot.DataType = value,
                null,
                null));

            row.Add(comboBox);

            return row;
        }

        private MonPropertyRow CreateTagSetEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            // Passing the SelectedObject stream rather than a single value lets the list follow
            // whatever object the viewer currently holds.
            var accessor = new MonInfluxConnectorPropertyListAdapter(this.WhenAnyValue(x => x.SelectedObject));

            var propertyList = new MonPropertyListViewModel<MonInfluxTagsetCollectionViewModel>
            {
                Hint = Resources.Text_PropertyList_TagSetOfTheAddress,
                GridColumnSpan = 2,
            };

            propertyList.SetBound(bound);
            propertyList.Initialize(accessor);
            // Item editors are generated from the tuple prototype type, giving one tag key/value
            // pair per list item.
            propertyList.BuildEditors(typeof(MonInfluxConnectorTagAddressTuplePrototype));
            propertyList.StandardAddButton.Title = Resources.Text_Button_Add_Tag;

            row.Add(propertyList);

            return row;
        }
    }
}
