/*
 * Property-list adapter for trigger collections that adds a custom path editor for a data
 * trigger's Source property. The editor shows the source tag's dot-separated path and resolves
 * typed paths to tags in the trigger's context. While a data trigger is selected, the adapter
 * follows its Source tag and raises PathUpdated on state changes that may alter the path. The
 * editor merges these events with Source changes to know when to refresh. SelectionChanged and
 * Dispose both drop the tag handler and the subscription.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Transactions;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.Model
{
    public class MonTriggersPropertyListAdapter : MonPropertyListAdapter<MonTriggerCollectionViewModel>
    {
        public MonTriggersPropertyListAdapter(IObservable<IMonViewModelBase> ownerSelector) :
            base(ownerSelector, null)
        { }
        
        #region DataSource Tracking

        /// <summary>
        /// Subscription to the selected data trigger's Source, replaced on each selection change.
        /// </summary>
        private IDisposable _dataSourceSubscriber;
        /// <summary>
        /// Tag whose StateChanging event currently has DataSourceStateChanging attached, or null
        /// when there is none.
        /// </summary>
        private MonTag _actualDataSource;

        /// <summary>
        /// Detaches the tag handler and ends the Source subscription after the base cleanup, so a
        /// disposed adapter no longer raises PathUpdated.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging -= DataSourceStateChanging;
                _actualDataSource = null;
            }

            _dataSourceSubscriber?.Dispose();
            _dataSourceSubscriber = null;
        }

        #endregion
        
        #region Construction

        /// <summary>
        /// Each call of the factory builds a new collection bound to the given property list.
        /// </summary>
        public override Func<IMonPropertyListViewModel, MonTriggerCollectionViewModel> CreateCollection =>
            (IMonPropertyListViewModel bound) =>
            {
                var coll = new MonTriggerCollectionViewModel();
                coll.SetBound(bound);
                return coll;
            };
        
        #endregion
        
        #region Page Generation
        
        private void GeneratePageGridHandler(MonPropertyPageViewModel page)
        {
            MonMarkupUtils.CreatedBlocksMarkup
                (page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 10, false);
        }

        public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageGridHandler;
        
        #endregion

        #region Data Source Editor

        /// <summary>
        /// Builds the Source row: the property's display label followed by a text field that edits
        /// the trigger's source tag by path.
        /// </summary>
        private MonPropertyRow CreateDataSourceEditor
        (IMonPropertyListViewModel propertyList, MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var rightEditor = new MonPropertyViewerTextFieldViewModel<MonDataTrigger>()
            {
                Content = "..."
            };
            rightEditor.SetBound(bound);
            // The property list must be a MonTriggerPropertyList, because its
            // EditDataSourceCommand is handed to the field; any other type fails the cast.
            var propListVm = (MonTriggerPropertyList) propertyList;
            // The first delegate tells the field when to reread. The second renders the path, or
            // an empty string when no source is set. The third applies typed text.
            var accessor = new MonInputPropertyAccessor<MonDataTrigger, string>
            (
                x => GetDataSourceNotifier(x),
                x => x.Source == null ? string.Empty : x.Source.GetTagObviousPath("."),
                (x, txt) =>
                {
                    // Blank or whitespace input is rejected with an exception rather than clearing
                    // the source.
                    if (string.IsNullOrWhiteSpace(txt))
                    {
                        throw new InvalidOperationException("The path to the tag cannot be empty");
                    }
                    
                    // The text becomes a path with '.' as separator and is matched in the
                    // trigger's context; with no match an exception is thrown and the source is
                    // left unchanged.
                    MonTag source = txt.GetWeakPathToTag(".").FindSimilarObject<MonTag>(x.Context);

                    if (source == null)
                    {
                        throw new InvalidOperationException
                            ("The tag could not be found on the specified path");
                    }

                    x.SetDataSource(source);
                },
                null,
                Observable.Return(propListVm.EditDataSourceCommand)
            );
            
            rightEditor.Initialize(accessor);
            row.Add(rightEditor);

            return row;
        }

        private void GeneratePropertyEditorHandler(IMonPropertyListViewModel propertyList,
            MonPropertyPageViewModel bound, 
            MonPropertyViewerObjectInfo model, 
            MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            var descriptor = property.Descriptor;

            // Only the property named Source gets a custom row; other properties add nothing here.
            if (descriptor.Name == "Source")
            {
                rows.Add(CreateDataSourceEditor(propertyList, bound, property));
            }
        }
        
        #endregion

        #region Custom Editor Provider
        
        public override Action<IMonPropertyListViewModel, MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo, List<MonPropertyRow>, int> GenerateCustomEditor =>
            GeneratePropertyEditorHandler;

        #endregion
        
        #region PathUpdatedEvent

        /// <summary>
        /// Raised when a state change of the tracked source tag may have altered its path;
        /// GetDataSourceNotifier listens to it.
        /// </summary>
        public event EventHandler PathUpdated;

        /// <summary>
        /// Drops the previous tag handler and subscription before looking at the new item, so at
        /// most one tag is tracked at a time.
        /// </summary>
        public override void SelectionChanged(IMonViewModelBase oldItem, IMonViewModelBase newItem)
        {
            base.SelectionChanged(oldItem, newItem);
            
            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging -= DataSourceStateChanging;
                _actualDataSource = null;
            }

            _dataSourceSubscriber?.Dispose();
            _dataSourceSubscriber = null;
            
            // Only data triggers are tracked. WhenAnyValue emits the current Source at once, so
            // OnNextDataSource attaches to the existing tag immediately.
            if (newItem?.UnknownModel is MonDataTrigger trigger)
            {
                _dataSourceSubscriber = trigger.WhenAnyValue
                    (x => x.Source)
                    .Subscribe(OnNextDataSource);
            }
        }

        /// <summary>
        /// Moves the state handler from the previous tag to the new one; a null tag only detaches.
        /// </summary>
        private void OnNextDataSource(MonTag tag)
        {
            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging -= DataSourceStateChanging;
            }
            
            _actualDataSource = tag;

            if (_actualDataSource != null)
            {
                _actualDataSource.State.StateChanging += DataSourceStateChanging;
            }
        }

        private void DataSourceStateChanging(object sender, MonStateChangedEventArgs e)
        {
            // Transitions into Pending or Deleted are ignored outright. For example, Deleted to
            // Pending is dropped here even though the next check would match its previous state.
            if (e.Next.State == MonObjectState.Pending || e.Next.State == MonObjectState.Deleted)
            {
                return;
            }

            // Entering Created or Modified, or leaving Modified or Deleted, counts as a possible
            // path change.
            if (e.Next.State == MonObjectState.Created || 
                e.Next.State == MonObjectState.Modified ||
                e.Previous.State == MonObjectState.Modified || 
                e.Previous.State == MonObjectState.Deleted)
            {
                PathUpdated?.Invoke(this, EventArgs.Empty);
            }
        }
        
        #endregion

        #region Source Editor

        /// <summary>
        /// Combines PathUpdated events with changes of the trigger's Source into one stream of Unit
        /// signals for the editor; the Source part also fires once on subscription.
        /// </summary>
        private IObservable<Unit> GetDataSourceNotifier(MonDataTrigger trigger)
        {
            // FromEventPattern attaches to PathUpdated by name when subscribed and detaches on
            // disposal.
            var pathObserver = Observable.FromEventPattern<EventArgs>
                (this, nameof(PathUpdated))
                .Select(x => Unit.Default);
            var srcObserver = trigger.WhenAnyValue(x => x.Source)
                .Select(x => Unit.Default);

            var mergedObserver = Observable
                .Merge(pathObserver, srcObserver)
                .Select((x, y) => Unit.Default);

            return mergedObserver;
        }

        #endregion
    }
}
