// Stand-in for the Windows-only X509Certificate2UI: .NET has no certificate dialog, so the certificate's text is
// handed to a callback the program sets (the admin shows it in a message box).
namespace System.Security.Cryptography.X509Certificates
{
    /// <summary>
    /// Shows a certificate to the user through <see cref="Display"/>.
    /// </summary>
    public static class X509Certificate2UI
    {
        /// <summary>
        /// Shows the text of a certificate; nothing is shown while it is not set.
        /// </summary>
        public static Action<string> Display { get; set; }

        /// <summary>
        /// Shows subject, issuer, validity and thumbprint of the certificate and returns that text.
        /// </summary>
        public static string DisplayCertificate(X509Certificate2 certificate)
        {
            string text = $"Subject: {certificate.Subject}\nIssuer: {certificate.Issuer}\nValid from: {certificate.NotBefore}\n" +
                          $"Valid to: {certificate.NotAfter}\nThumbprint: {certificate.Thumbprint}";
            Display?.Invoke(text);
            return text;
        }
    }
}
