/*
 * Describes one grid row of a property page layout, with an auto height by default and an index
 * info used for ordering.
 */
using System;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyRowViewModel : MonViewModelBase<MonFakeModel>, IMonIndexInfoProvider
    {
        public GridLength Height { get; set; }= GridLength.Auto;
        
        /// <summary>
        /// Each row starts with a hybrid index of 1.
        /// </summary>
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);
    }
}
