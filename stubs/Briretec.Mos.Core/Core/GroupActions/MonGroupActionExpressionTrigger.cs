// Stand-in for the maker's core library: triggers given by an expression group action.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Base of the triggers of <see cref="MonExpressionGroupActionSettings.Triggers"/>.
    /// </summary>
    public abstract class MonGroupActionExpressionTrigger : IMonGroupActionExpressionTrigger, INotifyPropertyChanged
    {
        private MonTextId _id = new MonTextId("trig");

        public event PropertyChangedEventHandler PropertyChanged;

        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonTextId ID
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        /// <summary>
        /// Adds this trigger to <paramref name="expression"/> under <see cref="ID"/>, replacing a
        /// trigger of that name; false when it cannot be made there (e.g. its tag does not exist).
        /// </summary>
        public abstract bool AddTo(MonExpression expression);

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Removes the trigger named <see cref="ID"/> from <paramref name="expression"/>, if any.
        /// </summary>
        protected void RemoveSameNamed(MonExpression expression)
        {
            var present = expression.Collection.GetItemById(ID);
            if (present != null) expression.DeleteTriggers(new[] { present });
        }
    }
}
