using System;
using System.Windows.Data;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    /// <summary>
    /// Converts an <see cref="IImageSourceProvider"/> into an <see cref="ImageSource"/>.
    /// </summary>
    [ValueConversion(typeof(IImageSourceProvider), typeof(ImageSource))]
    public class ImageSourceProviderConverter : IValueConverter {
	    
	    /// <summary>
        /// Converts an <see cref="IImageSourceProvider"/> into an <see cref="ImageSource"/>.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            IImageSourceProvider imageSourceProvider = value as IImageSourceProvider;
            if (imageSourceProvider != null)
                return imageSourceProvider.GetImageSource();
            return null;
        }

        /// <summary>
        /// Converts a value back; this conversion is not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// This method does not return a value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
		    throw new NotSupportedException();
        }
    }
}
