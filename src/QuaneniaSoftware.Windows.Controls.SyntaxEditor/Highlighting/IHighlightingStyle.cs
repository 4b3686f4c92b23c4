using System.ComponentModel;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// Represents the text format (colors, font, decorations) applied to a classification type.
	/// </summary>
	public interface IHighlightingStyle : INotifyPropertyChanged {

		/// <summary>Gets the background brush, or <c>null</c> for the default.</summary>
		Brush Background { get; }

		/// <summary>Gets whether the text is bold, or <c>null</c> for the default.</summary>
		bool? Bold { get; }

		/// <summary>Gets the font family name, or <c>null</c> for the default.</summary>
		string FontFamilyName { get; }

		/// <summary>Gets the font size in points, or <c>0</c> for the default.</summary>
		double FontSize { get; }

		/// <summary>Gets the foreground brush, or <c>null</c> for the default.</summary>
		Brush Foreground { get; }

		/// <summary>Gets whether the style changes nothing from the default format.</summary>
		bool HasDefaultFormatting { get; }

		/// <summary>Gets whether the background may be edited.</summary>
		bool IsBackgroundEditable { get; }

		/// <summary>Gets whether the bold setting may be edited.</summary>
		bool IsBoldEditable { get; }

		/// <summary>Gets whether the foreground may be edited.</summary>
		bool IsForegroundEditable { get; }

		/// <summary>Gets whether the italic setting may be edited.</summary>
		bool IsItalicEditable { get; }

		/// <summary>Gets whether the text is italic, or <c>null</c> for the default.</summary>
		bool? Italic { get; }

		/// <summary>Gets the underline style.</summary>
		HighlightingStyleLineStyle UnderlineStyle { get; }

	}

}
