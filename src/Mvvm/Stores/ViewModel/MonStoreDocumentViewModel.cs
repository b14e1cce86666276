/*
 * Builds the document for managing store configurations, made up of the store collection, a
 * property viewer and a toolbar for adding stores. InitializeCore calls the base first, then
 * creates the property viewer and connects it to the collection's CurrentItem. FillToolbar appends
 * a "new store" drop-down after the inherited toolbar entries. The drop-down has one menu item per
 * provider type (Influx, MS SQL, MySQL, Oracle, PostgreSQL), and each item carries its provider
 * type as the command parameter. When a data-loaded notification arrives, the collection
 * repopulates if it exists.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Stores.Influx;
using Briretec.Mos.Stores.MsSql;
using Briretec.Mos.Stores.MySql;
using Briretec.Mos.Stores.Oracle;
using Briretec.Mos.Stores.Pgsql;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public class MonStoreDocumentViewModel : MonContextCollectionDocumentViewModel<MonStoreCollectionViewModel,
        MonStoreManager>
    {
        #region property

        /// <summary>
        /// Backing field for PropertyViewer. It stays null until InitializeCore runs.
        /// </summary>
        private MonStorePropertyViewerViewModel _propertyViewer;

        public MonStorePropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            // RaiseAndSetIfChanged notifies bindings when InitializeCore assigns the viewer, so a
            // view bound before initialization still picks it up.
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }

        #endregion

        #region function

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            // The base entries are added first, so the drop-down built below ends up after them in
            // the toolbar list.
            base.FillToolbar(toolbar);

            var header = new MonToolbarDropDownButtonViewModel()
                {
                    Title = Properties.Resources.Text_Button_NewStore,
                    Icon = MonAdminConstants.IconStore16,
                    ActionIcon = MonAdminConstants.IconAddAction16
                };
            header.SetBound(this);
            // The header's state comes from a single constant true value rather than from any
            // command, unlike the menu items below.
            header.Initialize(Observable.Return(true));
            // Each menu item shows the provider's display name and passes the provider type as
            // CommandParameter, so one shared create command can tell which kind of store to add.
            var influx = new MonToolbarDropDownMenuItemViewModel()
                {
                    Title = typeof(MonInfluxStoreProvider).GetDisplayName(true),
                    CommandParameter = typeof(MonInfluxStoreProvider)
                };
            // The item receives the collection's CreateItemCommand as an observable, so it follows
            // the command even if the collection replaces it later.
            influx.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            header.MenuItems.Add(influx);
            var mssql = new MonToolbarDropDownMenuItemViewModel()
                {
                    Title = typeof(MonMsSqlStoreProvider).GetDisplayName(true),
                    CommandParameter = typeof(MonMsSqlStoreProvider)
                };
            mssql.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            header.MenuItems.Add(mssql);
            var mysql = new MonToolbarDropDownMenuItemViewModel()
                {
                    Title = typeof(MonMySqlStoreProvider).GetDisplayName(true),
                    CommandParameter = typeof(MonMySqlStoreProvider)
                };
            mysql.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            header.MenuItems.Add(mysql);
            var oracle = new MonToolbarDropDownMenuItemViewModel()
                {
                    Title = typeof(MonOracleStoreProvider).GetDisplayName(true),
                    CommandParameter = typeof(MonOracleStoreProvider)
                };
            oracle.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            header.MenuItems.Add(oracle);
            var postgres = new MonToolbarDropDownMenuItemViewModel()
                {
                    Title = typeof(MonPgsqlStoreProvider).GetDisplayName(true),
                    CommandParameter = typeof(MonPgsqlStoreProvider)
                };
            postgres.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            header.MenuItems.Add(postgres);

            // The header is added only after all five items are in MenuItems.
            toolbar.Add(header);
        }

        protected override void InitializeCore(MonStoreManager model)
        {
            base.InitializeCore(model);

            PropertyViewer = new MonStorePropertyViewerViewModel();
            // The editors are built from the PostgreSQL provider type before the viewer is
            // connected to the current item.
            PropertyViewer.BuildEditors(typeof(MonPgsqlStoreProvider));
            // The viewer is driven by the collection's CurrentItem, so selecting another store
            // changes what the viewer shows.
            PropertyViewer.Initialize(Collection.WhenAnyValue(x => x.CurrentItem));
        }

        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
            // The null-conditional means a load that arrives before the collection exists is
            // ignored instead of throwing.
            Collection?.Populate();
        }

        protected override MonStoreCollectionViewModel CreateCollectionViewModel()
        {
            // Factory hook that creates the store collection and hands it this document.
            return new MonStoreCollectionViewModel(this);
        }
        #endregion
    }
}
