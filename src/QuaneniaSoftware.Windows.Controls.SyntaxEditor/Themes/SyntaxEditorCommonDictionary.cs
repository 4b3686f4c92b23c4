using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Themes {

	/// <summary>
	/// The resource keys of the brushes that the editor's theme (Themes/Generic.xaml) defines.
	/// </summary>
	public static class SyntaxEditorCommonDictionary {
		public static readonly ComponentResourceKey LineNumberMarginBackgroundBrushKey = new ComponentResourceKey(typeof(SyntaxEditorCommonDictionary), "LineNumberMarginBackgroundBrush");
		public static readonly ComponentResourceKey LineNumberMarginForegroundBrushKey = new ComponentResourceKey(typeof(SyntaxEditorCommonDictionary), "LineNumberMarginForegroundBrush");
		public static readonly ComponentResourceKey IndicatorMarginBackgroundBrushKey = new ComponentResourceKey(typeof(SyntaxEditorCommonDictionary), "IndicatorMarginBackgroundBrush");
		public static readonly ComponentResourceKey MarginBorderBrushKey = new ComponentResourceKey(typeof(SyntaxEditorCommonDictionary), "MarginBorderBrush");
	}
}
