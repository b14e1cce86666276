/*
 * Base property-list adapter for client-access collections; it passes its selector and enabler
 * streams to the base class and supplies a page markup generator that uses the wide layout.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel
{
    public abstract class MonClientAccessListAdapter<TCollection> : MonPropertyListAdapter<TCollection>
        where TCollection: IMonCollectionViewModelBase
    {
        protected MonClientAccessListAdapter(IObservable<Common.IMonViewModelBase> selector, IObservable<bool> enabler) : base(selector, enabler)
        {
        }

        /// <summary>
        /// Each page passed to this delegate is handed to MonMarkupUtils.CreateWideMarkup.
        /// </summary>
        public override Action<MonPropertyPageViewModel> GeneratePageMarkup => GeneratePageGridHandler;

        void GeneratePageGridHandler(MonPropertyPageViewModel page) =>
            MonMarkupUtils.CreateWideMarkup(page);
    }
}
