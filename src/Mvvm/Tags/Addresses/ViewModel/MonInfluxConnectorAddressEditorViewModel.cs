/*
 * Edits an Influx connector address through an embedded property viewer and turns the edited
 * wrapper into a new address prototype. InitializeCore must run before PropertyViewer is used,
 * because that is where the viewer is created, given this editor as its only object, and told to
 * build editors for the wrapper type. GetResult then reads the wrapper that the viewer has edited.
 */
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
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
    public class MonInfluxConnectorAddressEditorViewModel 
        : MonEditorTemplateViewModel<IMonViewModelBase, MonInfluxConnectorAddressWrapper>,
            IMonDataAddressEditorViewModel
    {
        private MonPropertyViewerViewModel _propertyViewer;

        public override void Dispose()
        {
            base.Dispose();
            // Null-conditional because the viewer only exists after InitializeCore has run.
            PropertyViewer?.Dispose();
        }

        protected override void InitializeCore(MonInfluxConnectorAddressWrapper model)
        {
            base.InitializeCore(model);

            PropertyViewer = new MonInfluxAddressPropertyViewerViewModel();
            PropertyViewer.Initialize(Observable.Return(this));
            PropertyViewer.BuildEditors(typeof(MonInfluxConnectorAddressWrapper));
        }

        public MonPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            // Raises change notification so a view bound to PropertyViewer picks up the viewer
            // created in InitializeCore.
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }

        public IMonDataAddressPrototype GetResult()
        {
            var address = new MonInfluxConnectorTagAddressPrototype(MonPrototypeSettings.DeepWithValidation, 
                Model.TagSet.ToArray());

            address.DataType = Model.DataType;
            address.FieldKey = Model.FieldKey;

            return address;
        }
    }
}
