using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {

	/// <summary>
	/// Helps set the text rendering mode.
	/// </summary>
	internal static class FormattedTextHelper {

		public const double CorrectionFactor = 1.0;

		private static readonly ConstructorInfo dummyCtor;
		private static readonly MethodInfo textFormatterCreateDummyMethod;
		private static readonly object dummyDpi;
		private static readonly object dummyTrue;
		public static readonly DependencyProperty TextRenderingModeProperty;

		/// <summary>
		/// Initializes the <see cref="FormattedTextHelper"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static FormattedTextHelper() {
			if (Environment.Version.Major < 4)
				return;

			Type TextRenderingModeType = null;
			Type PixelsPerDipType = null;

			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				string name = assembly.FullName.ToUpperInvariant();

				if (name.StartsWith("PRESENTATIONFRAMEWORK,", StringComparison.OrdinalIgnoreCase)) {
					TextRenderingModeType = assembly.GetType("System.Windows.TextRenderingMode", false, true);
					if (PixelsPerDipType != null)
						break;
				}
				else if (name.StartsWith("WINDOWSBASE,", StringComparison.OrdinalIgnoreCase)) {
					PixelsPerDipType = assembly.GetType("System.Windows.PixelsPerDip", false, true);
					if (TextRenderingModeType != null)
						break;
				}
			}

			if ((TextRenderingModeType == null) || (PixelsPerDipType == null))
				return;

			dummyDpi = PixelsPerDipType.GetField("DummyDpi").GetValue(null);
			dummyTrue = PixelsPerDipType.GetField("True").GetValue(null);
			TextRenderingModeProperty = TextRenderingModeType.GetField("TextRenderingModeProperty").GetValue(null) as DependencyProperty;
			dummyCtor = typeof(FormattedText).GetConstructor(
				new[]{
                typeof(string), 
                typeof(System.Globalization.CultureInfo), 
                typeof(FlowDirection), 
                typeof(Typeface), 
                typeof(double), 
                typeof(Brush), 
                typeof(NumberSubstitution),
				PixelsPerDipType
                }
				);
			textFormatterCreateDummyMethod = typeof(TextFormatter).GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, new[]{PixelsPerDipType}, null);

			if ((dummyDpi == null) || (dummyTrue == null) || (TextRenderingModeProperty == null)) {
				dummyDpi = null;
				dummyTrue = null;
				TextRenderingModeProperty = null;
				dummyCtor = null;
				textFormatterCreateDummyMethod = null;
			}
		}

		/// <summary>
		/// Clears the text rendering value on the specified element.
		/// </summary>
		/// <param name="element">The element to clear the text rendering value on.</param>
		public static void ClearTextRenderingMode(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");

			if (TextRenderingModeProperty != null)
				element.ClearValue(TextRenderingModeProperty);
		}

		/// <summary>
		/// Creates an instance of FormattedText class.
		/// </summary>
		/// <param name="element">The visual element from which text rendering setting are inherited.</param>
		/// <param name="text">The text the FormattedText object represents.</param>
		/// <param name="culture">The culture of the text.</param>
		/// <param name="flowDirection">Flow direction of the text.</param>
		/// <param name="typeface">Typeface of the text.</param>
		/// <param name="emSize">Font size.</param>
		/// <param name="foreground">Brush that is used for the text color/fill.</param>
		/// <returns>An instance of the <see cref="FormattedText"/> class.</returns>
		public static FormattedText CreateFormattedText(UIElement element, string text, System.Globalization.CultureInfo culture, FlowDirection flowDirection, Typeface typeface, double emSize, Brush foreground) {
			if ((element != null) && (dummyCtor != null)) {
				object value = element.GetValue(TextRenderingModeProperty);
				if (dummyTrue.Equals(value)) {
					FormattedText textDummy = dummyCtor.Invoke(new object[]{text, culture, flowDirection, typeface, emSize, foreground, null, dummyDpi}) as FormattedText;
					if (textDummy != null)
						return textDummy;
				}
			}

			return new FormattedText(text, culture, flowDirection, typeface, emSize, foreground);
		}

		/// <summary>
		/// Creates a text formatter.
		/// </summary>
		/// <param name="useRealWidthForTab">Whether to use real width for tabs.</param>
		/// <returns>The <see cref="TextFormatter"/>.</returns>
		public static TextFormatter CreateFormatter(bool useRealWidthForTab) {
			TextFormatter textFormatterDummy;
			if (useRealWidthForTab && (textFormatterCreateDummyMethod != null)) {
				textFormatterDummy = textFormatterCreateDummyMethod.Invoke(null, new object[] {dummyDpi}) as TextFormatter;
				if (textFormatterDummy != null)
					return textFormatterDummy;
			}

			return TextFormatter.Create();
		}

		/// <summary>
		/// Sets the text rendering mode.
		/// </summary>
		/// <param name="element">The element to set the text rendering mode on.</param>
		public static void UpdateTextRenderingMode(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");

			if (TextRenderingModeProperty != null)
				element.SetValue(TextRenderingModeProperty, dummyTrue);
		}

		/// <summary>
		/// Returns whether the specified element has the text rendering mode that is set by <see cref="UpdateTextRenderingMode"/>.
		/// </summary>
		/// <param name="element">The element to check.</param>
		/// <returns>
		/// <c>true</c> if the element has that text rendering mode or the mode is not supported; otherwise, <c>false</c>.
		/// </returns>
		public static bool AreTextRenderingModeDummy(UIElement element) {
			if (element == null)
				throw new ArgumentNullException("element");

			return ((TextRenderingModeProperty == null) || (dummyTrue.Equals(element.GetValue(TextRenderingModeProperty))));
		}

	}
}
