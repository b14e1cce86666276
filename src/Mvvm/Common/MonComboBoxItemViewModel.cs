namespace Briretec.Mos.Administrator.Mvvm.Common
{
    /// <summary>
    /// Combo box entry: the text shown and the value it stands for. Two entries are equal when
    /// their values are equal, so an entry made from a value selects the listed one.
    /// </summary>
    public class MonComboBoxItemViewModel
    {
        public MonComboBoxItemViewModel(string displayText, object value)
        {
            DisplayText = displayText;
            Value = value;
        }

        public string DisplayText { get; }

        public object Value { get; }

        public override string ToString() => DisplayText;

        public override bool Equals(object obj) => obj is MonComboBoxItemViewModel other && Equals(Value, other.Value);

        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }
}
