/*
 * One-way converter that shows a MonX509Bundle as its certificate's Subject and returns null for
 * any other value. ConvertBack throws NotSupportedException.
 */
using System;
using Avalonia.Data.Converters;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Converters {
    public class MonX509CertificateToSubjectConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value is MonX509Bundle x509Bundle) {
                return x509Bundle.Certificate.Subject;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
