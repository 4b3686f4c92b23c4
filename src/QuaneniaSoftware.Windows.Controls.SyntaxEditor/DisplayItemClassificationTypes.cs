using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// Provides the classification types of the editor's own display items (plain text, margins, change marks).
	/// </summary>
	public static class DisplayItemClassificationTypes {

		private static readonly IClassificationType indicatorMargin = new ClassificationType("IndicatorMargin", "Indicator Margin");
		private static readonly IClassificationType lineNumbers = new ClassificationType("LineNumbers", "Line Numbers");
		private static readonly IClassificationType plainText = new ClassificationType("PlainText", "Plain Text");
		private static readonly IClassificationType savedChangesMark = new ClassificationType("SavedChangesMark", "Saved Changes Mark");
		private static readonly IClassificationType unsavedChangesMark = new ClassificationType("UnsavedChangesMark", "Unsaved Changes Mark");

		/// <summary>Gets the classification type of the indicator margin.</summary>
		public static IClassificationType IndicatorMargin {
			get { return indicatorMargin; }
		}

		/// <summary>Gets the classification type of line numbers.</summary>
		public static IClassificationType LineNumbers {
			get { return lineNumbers; }
		}

		/// <summary>Gets the classification type of plain text.</summary>
		public static IClassificationType PlainText {
			get { return plainText; }
		}

		/// <summary>Gets the classification type of the mark beside saved changes.</summary>
		public static IClassificationType SavedChangesMark {
			get { return savedChangesMark; }
		}

		/// <summary>Gets the classification type of the mark beside unsaved changes.</summary>
		public static IClassificationType UnsavedChangesMark {
			get { return unsavedChangesMark; }
		}

	}

}
