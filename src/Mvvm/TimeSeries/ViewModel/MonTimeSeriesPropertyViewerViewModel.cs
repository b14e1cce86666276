/*
 * A property viewer for time series items that adds custom editors and commands for the data
 * source, the store provider and the store address. Each custom editor is a row holding a label
 * and a text field whose accessor reads, writes and refreshes one model property, with a command
 * observable bound to it. InitializeCore must run before the editors are generated, because each
 * editor captures the command instance that exists when it is built. Setting SelectedObject
 * subscribes to the selected item's DataSource and attaches a state handler to that source. The
 * handler raises PathUpdated, which refreshes the data source text field; the setter and Dispose
 * detach the handler and dispose the subscription.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Avalonia.Controls;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Transactions;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.Model;
using Briretec.Mos.Stores.Influx;
using Briretec.Mos.Stores.Mongo;
using Briretec.Mos.Stores.MsSql;
using Briretec.Mos.Stores.MySql;
using Briretec.Mos.Stores.Oracle;
using Briretec.Mos.Stores.Pgsql;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Properties;
using System.Reactive;
using System.Windows.Input;
using ReactiveUI;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Stores.Rest;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Extends the value converter viewer with editors and commands that act only when the selected
    /// object is a MonTimeSeriesItemViewModel.
    /// </summary>
    public class MonTimeSeriesPropertyViewerViewModel : MonValueConverterPropertyViewerViewModel
    {
        /// <summary>
        /// Runs the base cleanup, disposes the three commands and then undoes the same
        /// subscriptions that the SelectedObject setter creates, so the current data source no
        /// longer holds a handler that points at this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // Dispose commands
            MonAdminUtils.DisposeCommand(SelectDataSourceCommand);
            MonAdminUtils.DisposeCommand(SelectDataStoreCommand);
            MonAdminUtils.DisposeCommand(EditAddressCommand);

            // Unsubscribe from the data source changes
            if (_actualDataSource != null)
            {
                // The state event holds a reference to this view model, so removing the handler
                // stops PathUpdated from being raised after disposal.
                _actualDataSource.State.StateChanging -= DataSourceStateChanging;
                _actualDataSource = null;
            }

            // Dispose any children data sources' subscriber
            if (_dataSourceSubscriber != null)
            {
                // Disposing the DataSource subscription stops OnNextDataSource from running again
                // and attaching a new handler after disposal.
                _dataSourceSubscriber.Dispose();
                _dataSourceSubscriber = null;
            }
        }

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        protected override void InitializeCore(IObservable<IMonViewModelBase> model)
        {
            // The base setup runs first. Each command's can-execute observable is derived from
            // SelectedObject, and the commands are created here so they exist before
            // GeneratePropertyEditor wraps them in Observable.Return.
            base.InitializeCore(model);

            //
            // Create commands.
            //
            this.SelectDataSourceCommand = ReactiveCommand.CreateFromTask(
                async () => await SelectDataSourceHandler(), SelectDataSourceCanExecute());
            this.SelectDataStoreCommand = ReactiveCommand.CreateFromTask(
                async () => await SelectDataStoreHandler(), SelectDataStoreCanExecute());
            this.EditAddressCommand = ReactiveCommand.CreateFromTask(
                async () => await EditAddressHandler(), EditAddressCanExecute());
        }

        /// <summary>
        ///     Generates the page markup.
        /// </summary>
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // The pages are chosen by comparing their literal titles. The two block layouts differ
            // only in the second argument, which is 2 for General and 1 for every other page
            // except Permissions.
            if (page.Title == "Permissions")
            {
                MonMarkupUtils.CreateWideMarkup(page);
            }
            else if (page.Title == "General")
            {
                MonMarkupUtils.CreatedBlocksMarkup(page, 2, GridLength.Auto, MonMarkupUtils.InputColumnWidth, 10, false);
            }
            else
            {
                MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, MonMarkupUtils.InputColumnWidth, 10, false);
            }
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            // The base call builds the default rows first. The switch then either adjusts those
            // rows or appends a row for a custom editor.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            switch (property.Descriptor.Name)
            {
                // Handle custom editors here.  
                // Notice that a custom editor receives a list of rows to which it can add arbitrary number of widgets
                case "RepeatLastSample":
                    // This assumes the base call produced at least one row with at least one
                    // widget. The first widget of the first row is widened to span two grid
                    // columns.
                    rows.First()[0].GridColumnSpan = 2;
                    break;
                // Each of these three cases appends a new row that holds a label and a text field.
                case "DataSource":
                    rows.Add(CreateDataSourceEditor(bound, property));
                    break;
                case "StoreProvider":
                    rows.Add(CreateDataStoreEditor(bound, property));
                    break;
                case "StoreAddress":
                    rows.Add(CreateAddressEditor(bound, property));
                    break;
            }
        }

        /// <summary>
        /// Gets an observable which fires when object selection changes.
        /// </summary>
        private IObservable<Unit> SelectionObjectObservable()
        {
            // Maps every SelectedObject change to Unit. A selection that is not a time series item
            // is cast to null, but it still fires, so editors refresh when any selection changes.
            return this
                .WhenAnyValue(x => x.SelectedObject, (IMonViewModelBase so) =>
                {
                    return so as MonTimeSeriesItemViewModel;
                })
                .Select((x) => { return Unit.Default; });
        }

        #region SelectedObject - MonTimeSeriesPropertyViewerViewModel

        /// <summary>
        /// Raised by DataSourceStateChanging and turned into an observable in
        /// GetDataSourceNotifier, which uses it to refresh the data source text.
        /// </summary>
        public event EventHandler PathUpdated;

        /// <summary>
        ///     Gets/sets the selected object.
        /// </summary>
        public override IMonViewModelBase SelectedObject
        {
            get => base.SelectedObject;
            // The old handler and subscription are released before the base value changes, so no
            // handler for the previous object is left behind. After the new value is assigned,
            // WhenAnyValue emits the current DataSource at once, so OnNextDataSource attaches to
            // it immediately.
            set
            {
                // Unsubscribe from the data source changes
                if (_actualDataSource != null)
                {
                    _actualDataSource.State.StateChanging -= DataSourceStateChanging;
                    _actualDataSource = null;
                }

                // Dispose any children data sources' subscriber
                if (_dataSourceSubscriber != null)
                {
                    _dataSourceSubscriber.Dispose();
                    _dataSourceSubscriber = null;
                }

                // Update base value
                base.SelectedObject = value;

                // Only time series items get a subscription. Any other selection leaves both
                // fields null.
                if (this.SelectedObject is MonTimeSeriesItemViewModel vm)
                {
                    _dataSourceSubscriber = vm.Model.WhenAnyValue(x => x.DataSource)
                        .Subscribe(OnNextDataSource);
                }
            }
        }

        /// <summary>
        /// Moves the single handler from the previous data source to the new one, so at most one
        /// data source is watched at a time. A null DataSource leaves no handler attached.
        /// </summary>
        private void OnNextDataSource(IMonTimeSeriesDataSource dataSource)
        {
            // Unsubscribe form last data source
            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging -= DataSourceStateChanging;
            }

            // Update new value
            _actualDataSource = dataSource;

            // Subscribe to the new data source
            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging += DataSourceStateChanging;
            }
        }
        /// <summary>
        /// Filters state transitions. For example, a change whose next state is New or Changing is
        /// ignored. A change whose next state is Cloned or Deleting, or whose previous state is
        /// Deleting or Changing (such as the end of an edit), raises PathUpdated. Any other
        /// transition does nothing.
        /// </summary>
        private void DataSourceStateChanging(object sender, MonStateChangedEventArgs e)
        {
            // Ignore changes from previous states
            if (e.Next.State == MonObjectState.New)
            {
                return;
            }
            else if (e.Next.State == MonObjectState.Changing)
            {
                return;
            }

            // Detect changes in the path
            if (e.Next.State == MonObjectState.Cloned ||
                e.Next.State == MonObjectState.Deleting ||
                e.Previous.State == MonObjectState.Deleting ||
                e.Previous.State == MonObjectState.Changing)
            {
                PathUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets an observable which fires when a data source or its path changes.
        /// </summary>
        private IObservable<Unit> GetDataSourceNotifier(MonTimeSeries timeSeries)
        {
            // Subscribing adds a handler to PathUpdated, and disposing the subscription removes
            // it, so the event listener lives only as long as the text field's subscription.
            var pathChanged = Observable.FromEventPattern<EventHandler, EventArgs>
                (h => PathUpdated += h, h => PathUpdated -= h)
                .Select((x) => { return Unit.Default; });
            // Fires when the time series' DataSource is reassigned, so the displayed path follows
            // a new selection from the dialog or a typed path.
            var dataSourceChanged = timeSeries
                .WhenAnyValue(x => x.DataSource)
                .Select((x) => { return Unit.Default; });

            // Either source triggers a refresh. The indexed Select discards both the value and the
            // index.
            return Observable.Merge(pathChanged, dataSourceChanged)
                .Select((x, y) => { return Unit.Default; });
        }
        #endregion

        #region Utilities - MonTimeSeriesPropertyViewerViewModel

        /// <summary>
        ///     Creates a data source editor.
        /// </summary>
        private MonPropertyRow CreateDataSourceEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            // The row begins with the standard display label for the property, and the text field
            // is added after it.
            var result = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property),
            };

            var textfield = new MonPropertyViewerTextFieldViewModel<MonTimeSeries>() { Content = "..." };
            textfield.SetBound(bound);
            // The accessor takes a notifier factory, a getter, a setter, null and the command
            // observable. The getter shows the data source's path with "." as separator, or an
            // empty string when none is set. Blank text clears DataSource, and any other text is
            // resolved with FindDataSource. Observable.Return captures the command that exists
            // when this method runs.
            var acc = new MonInputPropertyAccessor<MonTimeSeries, string>(
                (x) => GetDataSourceNotifier(x),
                (x) =>
                {
                    return x.DataSource == null ? string.Empty :
                        MonPathUtils.GetDataSourceObviousPath(x.DataSource, ".");
                },
                (x, txt) =>
                {
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        x.DataSource = null;
                        return;
                    }

                    var dataSource = MonPathUtils.FindDataSource(x.Context, txt, ".");
                    if (dataSource == null)
                    {
                        // The exception is thrown before anything is assigned, so an unknown path
                        // leaves the existing DataSource unchanged.
                        throw new InvalidOperationException("The data source could not be found on the specified path");
                    }

                    x.DataSource = dataSource;
                },
                null,
                Observable.Return(SelectDataSourceCommand)
                );
            textfield.Initialize(acc);
            result.Add(textfield);

            return result;
        }

        /// <summary>
        ///     Creates a store editor.
        /// </summary>
        private MonPropertyRow CreateDataStoreEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var result = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property),
            };

            var textfield = new MonPropertyViewerTextFieldViewModel<MonTimeSeries>() { Content = "..." };
            textfield.SetBound(bound);
            // The notifier merges changes to StoreProvider or its ID with changes of selection, so
            // the text also refreshes when the store's ID changes.
            var acc = new MonInputPropertyAccessor<MonTimeSeries, string>(
                (x) =>
                {
                    var mp = SelectionObjectObservable();
                    // The combined value is only a trigger and is discarded by the Select that
                    // follows. The null check returns default when no provider is set, so the ID
                    // of a null provider is never read.
                    var sp = x.WhenAnyValue(x => x.StoreProvider, x => x.StoreProvider.ID, (s, id) =>
                            {
                                if (s == null)
                                {
                                    return default;
                                }

                                return (MonTextId)s.ID;
                            })
                        .Select((y) => { return Unit.Default; });
                    return sp.Merge(mp);
                },
                (x) =>
                {
                    // Displays the store's ID text, or an empty string when no provider is set.
                    return x.StoreProvider == null ? string.Empty : x.StoreProvider.ID.Text;
                },
                (x, txt) =>
                {
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        x.StoreProvider = null;
                        return;
                    }

                    // The text is treated as a store ID and looked up in the context's store
                    // collection. If the collection is null, the lookup yields null and the
                    // exception below is thrown.
                    var id = new MonTextId(txt);
                    var dataStore = x.Context.StoreManager.Collection?.GetItemById(id);
                    if (dataStore == null)
                    {
                        // As with the data source editor, an unknown ID throws and leaves the
                        // current StoreProvider in place.
                        throw new InvalidOperationException(Resources.Error_CreateDataStoreEditor_The_data_store_could_not_be_found_on_the_specified_path);
                    }

                    x.StoreProvider = dataStore;
                },
                null,
                Observable.Return(SelectDataStoreCommand)
                );
            textfield.Initialize(acc);
            result.Add(textfield);

            return result;
        }

        /// <summary>
        /// Creates an address editor.
        /// </summary>
        private MonPropertyRow CreateAddressEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var result = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property),
            };

            var textfield = new MonPropertyViewerTextFieldViewModel<MonTimeSeries>() { Content = "..." };
            textfield.SetBound(bound);
            // The setter resets the address on blank text and ignores non-blank text when no store
            // provider is set. Otherwise the provider parses the text with deep validation, and
            // ParseAddress may throw on invalid text. The parsed address is assigned with
            // SetStoreAddress, which changes where the series is stored.
            var acc = new MonInputPropertyAccessor<MonTimeSeries, string>(
                (x) =>
                {
                    var mp = SelectionObjectObservable();
                    // Watches both the address object and its DisplayText, so the text refreshes
                    // whether the address is replaced or edited in place.
                    var sp = x.WhenAnyValue(x => x.StoreAddress, x => x.StoreAddress.DisplayText,
                        (address, text) =>
                        {
                            if (address == null)
                            {
                                return default;
                            }

                            return address.DisplayText;
                        })
                        .Select((y) => { return Unit.Default; });
                    return sp.Merge(mp);
                },
                (x) =>
                {
                    // Unlike the other getters, this one returns null rather than an empty string
                    // when no address is set.
                    return x.StoreAddress?.DisplayText;
                },
                (ts, txt) =>
                {
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        ts.ResetStoreAddress();
                        return;
                    }

                    // Exit if the store is empty
                    if (ts.StoreProvider == null)
                    {
                        // Non-blank text typed while no store provider is set is dropped silently,
                        // because there is no provider to parse it.
                        return;
                    }

                    // Exception may be thrown here if the address is invalid
                    var address = ts.StoreProvider.ParseAddress(
                        ts,
                        txt,
                        MonPrototypeSettings.DeepWithValidation);

                    // Assign the address to the time series (changes the storage location)
                    ts.SetStoreAddress(address);
                },
                null,
                Observable.Return(EditAddressCommand));
            textfield.Initialize(acc);
            result.Add(textfield);

            return result;
        }

        #endregion

        #region Data Source - MonTimeSeriesPropertyViewerViewModel

        /// <summary>
        ///     Implements SelectDataSourceHandler.
        /// </summary>
        private async Task SelectDataSourceHandler()
        {
            // When a data source is already set, its path is passed to the selector dialog.
            // DataSource is assigned only if the dialog returns Ok. A selection that is not a time
            // series item does nothing.
            MonStrongPath currentPath = null;
            var selObject = this.SelectedObject;
            if (selObject is MonTimeSeriesItemViewModel vm)
            {
                if (vm.Model.DataSource != null)
                {
                    currentPath = MonPathUtils.GetObjectPath(vm.Model.DataSource);
                }
                // The dialog runs against the model's own context, so only sources from that
                // context can be chosen.
                var sel = await MonContextObjectSelectionTreeViewModel.ShowDataSourceSelector(vm.Model.Context, currentPath);
                if (sel.Result == MonEditorDialogResult.Ok)
                {
                    vm.Model.DataSource = sel.Selection;
                }
            }
        }

        /// <summary>
        ///     Called to know whether select data source can be executed or not.
        /// </summary>
        private IObservable<bool> SelectDataSourceCanExecute()
        {
            // Evaluates whether selected object has changed or not            
            return this.WhenAnyValue(x => x.SelectedObject, (IMonViewModelBase so) =>
            {
                // Any other selection is cast to null, which makes the command unavailable.
                return so as MonTimeSeriesItemViewModel;
            })
                .Select((x) => { return x != null; });
        }

        /// <summary>
        ///     SelectDataSource Command.
        /// </summary>       
        public ICommand SelectDataSourceCommand
        {
            get => _selectDataSourceCommand;
            // A property change is raised only when the new command differs from the stored one.
            private set => this.RaiseAndSetIfChanged(ref _selectDataSourceCommand, value, "SelectDataSourceCommand");
        }
        private ICommand _selectDataSourceCommand;
        # endregion

        #region Data Store - MonTimeSeriesPropertyViewerViewModel

        /// <summary>
        ///     Implements SelectDataStoreHandler.
        /// </summary>
        private async Task SelectDataStoreHandler()
        {
            // Mirrors SelectDataSourceHandler for the store provider: the current provider's path
            // is passed to the dialog, and StoreProvider is replaced only when the dialog returns
            // Ok.
            MonStrongPath currentPath = null;
            var selObject = this.SelectedObject;
            if (selObject is MonTimeSeriesItemViewModel vm)
            {
                if (vm.Model.StoreProvider != null)
                {
                    currentPath = MonPathUtils.GetObjectPath(vm.Model.StoreProvider);
                }
                // The dialog runs against the model's context, so only stores from that context
                // can be chosen.
                var sel = await MonContextObjectSelectionTreeViewModel.ShowDataStoreSelector(vm.Model.Context, currentPath);
                if (sel.Result == MonEditorDialogResult.Ok)
                {
                    vm.Model.StoreProvider = sel.Selection;
                }
            }
        }

        /// <summary>
        ///     Called to know whether select data store can be executed or not.
        /// </summary>
        private IObservable<bool> SelectDataStoreCanExecute()
        {
            // Evaluates whether selected object has changed or not            
            return this.WhenAnyValue(x => x.SelectedObject, (IMonViewModelBase so) =>
            {
                return so as MonTimeSeriesItemViewModel;
            })
                .Select((x) => { return x != null; });
        }

        /// <summary>
        ///     SelectDataStore Command.
        /// </summary>
        public ICommand SelectDataStoreCommand
        {
            get => _selectDataStoreCommand;
            private set => this.RaiseAndSetIfChanged(ref _selectDataStoreCommand, value, "SelectDataStoreCommand");
        }
        private ICommand _selectDataStoreCommand;
        # endregion

        #region Store Path - MonTimeSeriesPropertyViewerViewModel

        /// <summary>
        ///     Implements EditAddressHandler.
        /// </summary>
        private async Task EditAddressHandler()
        {
            // Builds an address adapter and a matching generic editor for six store provider
            // types. Any other provider, including a REST provider or a null one, returns without
            // showing a dialog.
            var selObject = this.SelectedObject;
            if (selObject is MonTimeSeriesItemViewModel vm)
            {
                //
                // Create the store adapter
                //
                IMonTimeSeriesAddressEditorViewModel addressEditor;
                // Each branch uses the same three steps: wrap the model in the provider's adapter,
                // create the editor typed on that adapter, then initialize the editor with the
                // adapter.
                if (vm.Model.StoreProvider is MonInfluxStoreProvider)
                {
                    var adp = new MonInfluxTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonInfluxTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);

                }
                else if (vm.Model.StoreProvider is MonMongoStoreProvider)
                {
                    var adp = new MonMongoTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonMongoTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);
                }
                else if (vm.Model.StoreProvider is MonMsSqlStoreProvider)
                {
                    var adp = new MonMsSqlTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonMsSqlTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);
                }
                else if (vm.Model.StoreProvider is MonMySqlStoreProvider)
                {
                    var adp = new MonMySqlTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonMySqlTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);
                }
                else if (vm.Model.StoreProvider is MonOracleStoreProvider)
                {
                    var adp = new MonOracleTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonOracleTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);
                }
                else if (vm.Model.StoreProvider is MonPgsqlStoreProvider)
                {
                    var adp = new MonPgsqlTimeSeriesAddressAdapter(vm.Model);
                    addressEditor = new MonTimeSeriesAddressEditorViewModel<MonPgsqlTimeSeriesAddressAdapter>();
                    addressEditor.InitializeUnknown(adp);
                }
                else
                {
                    // The method returns here before the using block, so no editor is created or
                    // disposed for an unsupported provider.
                    return;
                }

                // Show the editor and parse any results
                using (addressEditor)
                {
                    // The using block disposes the editor once the dialog closes, whatever result
                    // it returns.
                    var sel = await MonInteractions.ShowTimeSeriesAddressEditorWindow.Handle(addressEditor);
                    if (sel == MonEditorDialogResult.Ok)
                    {
                        // The edited address is applied only on Ok. Cancelling leaves the stored
                        // address untouched.
                        vm.Model.SetStoreAddress(addressEditor.GetResult());
                    }
                }
            }
        }

        /// <summary>
        ///     Called to know whether edit address can be executed or not.
        /// </summary>
        private IObservable<bool> EditAddressCanExecute()
        {
            // Evaluates whether selected object has changed or not            
            return this.WhenAnyValue(x => x.SelectedObject, (IMonViewModelBase so) =>
            {
                // Switch keeps only the latest selected item's StoreProvider stream. For example,
                // selecting an item with a Mongo provider gives true, changing its provider to a
                // REST provider gives false, and selecting a non time series object gives false.
                return so as MonTimeSeriesItemViewModel;
            })
                .Select((x) =>
                {
                    if (x != null)
                    {
                        // Evaluate whether the store provider has changed or not
                        return x.Model.WhenAnyValue(x => x.StoreProvider, (IMonStoreProvider store) =>
                        {
                            // A REST provider is excluded, which matches the handler, since it has
                            // no address adapter for that provider.
                            return store != null && !(store is MonRestStoreProvider);
                        });
                    }

                    return Observable.Return(false);
                })
                .Switch();
        }

        /// <summary>
        ///     EditAddress Command.
        /// </summary>
        public ICommand EditAddressCommand
        {
            get => _editAddressCommand;
            private set => this.RaiseAndSetIfChanged(ref _editAddressCommand, value, "EditAddressCommand");
        }
        private ICommand _editAddressCommand;
        # endregion

        #region Member Variables - MonTimeSeriesPropertyViewerViewModel
        /// <summary>
        /// A subscriber for the actual data source of the selected object.
        /// </summary>
        private IDisposable _dataSourceSubscriber;

        /// <summary>
        /// Gets the actual data source for the selected object.
        /// </summary>
        private IMonTimeSeriesDataSource _actualDataSource;        
        #endregion
    }
}
