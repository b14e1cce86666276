using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    /// <summary>
    /// Tree of expression groups; its model is seen as the top expression group.
    /// </summary>
    public interface IMonExpressionGroupTreeViewModel : IMonKnownViewModel<IMonExpressionGroup>
    {
    }
}
