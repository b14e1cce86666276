/*
 * Holds the runtime state of one expression row: the current value, its status and the time of the
 * last update. Each setter raises a change notification only when the new value differs from the
 * stored one.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Scripts;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel {
    public sealed class MonExpressionItemViewModel : MonPermissionOwnerCollectionItemViewModel<MonExpression> {
        #region Fields
        /// <summary>
        /// Stays null until a runtime value arrives.
        /// </summary>
        private object _actualValue;
        /// <summary>
        /// Holds the default DateTime value until the first update is set.
        /// </summary>
        private DateTime _lastUpdateTime;
        private MonRuntimeValueStatus _actualStatus;
        #endregion Fields
        #region (Runtime) Derived properties
        public object ActualValue {
            get => _actualValue;
            set => this.RaiseAndSetIfChanged(ref _actualValue, value);
        }

        public MonRuntimeValueStatus ActualStatus {
            get => _actualStatus;
            set => this.RaiseAndSetIfChanged(ref _actualStatus, value);
        }

        public DateTime LastUpdateTime {
            get => _lastUpdateTime;
            set => this.RaiseAndSetIfChanged(ref _lastUpdateTime, value);
        }
        #endregion (Runtime) Derived properties
    }
}
