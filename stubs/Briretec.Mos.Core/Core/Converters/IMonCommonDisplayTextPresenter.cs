// Stand-in for the maker's core library: objects shown by a one-line text.
namespace Briretec.Mos.Core.Converters
{
    /// <summary>
    /// An object shown to the user as one line of text (a converter, an address).
    /// </summary>
    public interface IMonCommonDisplayTextPresenter
    {
        string DisplayText { get; }
    }
}
