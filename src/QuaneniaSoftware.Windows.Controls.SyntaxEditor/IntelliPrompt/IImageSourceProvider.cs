using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Provides an image source.
	/// </summary>
	public interface IImageSourceProvider {

		/// <summary>Returns the image source.</summary>
		ImageSource GetImageSource();

	}

}
