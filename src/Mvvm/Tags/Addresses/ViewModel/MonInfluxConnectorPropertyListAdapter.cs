/*
 * Connects the tag-set property list to the address editor. It passes the owner stream to the base
 * adapter, supplies a factory for a tag-set collection, and lays out the list's property page.
 */
using System;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Stores.Influx.DataAddresses;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonInfluxConnectorPropertyListAdapter : MonPropertyListAdapter<MonInfluxTagsetCollectionViewModel>
    {
        public MonInfluxConnectorPropertyListAdapter([System.Diagnostics.CodeAnalysis.NotNull] IObservable<IMonViewModelBase> ownerSelector) 
            : base(ownerSelector)
        {

        }

        public override Func<IMonPropertyListViewModel, MonInfluxTagsetCollectionViewModel> CreateCollection 
            => x => new MonInfluxTagsetCollectionViewModel();

        private void GeneratePageGridHandler(MonPropertyPageViewModel page)
        {
            MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, new GridLength(1, GridUnitType.Star), 10, false);
        }

        /// <summary>
        /// Exposed as a delegate so the base list can call the private layout handler, which passes
        /// 10 and false where the address viewer passes 3 and true.
        /// </summary>
        public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageGridHandler;
    }
    
}
