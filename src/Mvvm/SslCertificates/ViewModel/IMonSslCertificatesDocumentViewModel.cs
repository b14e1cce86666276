using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel
{
    /// <summary>
    /// Non-generic face of the client certificates documents, so one view serves them all.
    /// </summary>
    public interface IMonSslCertificatesDocumentViewModel : IMonViewModelBase
    {
    }
}
