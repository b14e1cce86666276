namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
    /// <summary>
    /// Kind of value converter chosen in the converter editor.
    /// </summary>
    public enum MonValueConverterType
    {
        None,
        Divide,
        Scale,
        LogicalNot
    }
}
