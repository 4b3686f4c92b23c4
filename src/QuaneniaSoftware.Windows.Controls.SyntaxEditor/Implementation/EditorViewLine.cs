using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;
using TextRange = QuaneniaSoftware.Text.TextRange;

#pragma warning disable 1591

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
	/// <summary>
	/// Represents a line of text in a specialized specific view.
	/// </summary>
	internal class EditorViewLine : TextViewLine, IEditorViewLine {
		/// <summary>
		/// Represents the value store for the <see cref="Visibility"/> property.
		/// </summary>
		private TextViewLineVisibility visibility;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EditorViewLine"/> class.
		/// </summary>
		public EditorViewLine(IEditorView view, TextViewLineLayout textLineLayout) : base(view, textLineLayout) {
		}

		/// <summary>
		/// Sets the line's <see cref="Visibility"/>.
		/// </summary>
		/// <param name="value">A <see cref="TextViewLineVisibility"/> value.</param>
		internal void SetVisibility(TextViewLineVisibility value) {
			this.visibility = value;
		}
		
		#region IEditorViewLine Members
		
		/// <summary>
		/// Indicates if the character at the specified index is a virtual space character.
		/// </summary>
		/// <param name="characterIndex">The index to check.</param>
		/// <param name="lineTerminatorsAreVirtual">If <see langword="true"/>, line terminators are considered virtual characters.</param>
		/// <returns><see langword="true"/> if the character at the specified index is a virtual space character; otherwise, <see langword="false"/>.</returns>
		public bool IsVirtualCharacter(int characterIndex, bool lineTerminatorsAreVirtual) {
			return characterIndex > this.CharacterCount - (lineTerminatorsAreVirtual ? 1 : 0);
		}

		/// <summary>
		/// Gets if the line is a virtual line.
		/// </summary>
		public bool IsVirtualLine { get { return false; } }
		
		/// <summary>
		/// Determines the character index that corresponds to the character boundary nearest to a target visual horizontal location.
		/// </summary>
		/// <param name="x">A horizontal location in pixels, relative to the left edge of the text area.</param>
		/// <param name="algorithm">
		/// A <see cref="LocationToPositionAlgorithm"/> value that specifies the algorithm that should be applied to correlate the location to
		/// the nearest character boundary.
		/// </param>
		/// <returns>The character index that corresponds to the character boundary nearest to the specified <paramref name="x"/> location.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <see langword="null"/>.</exception>
		public int LocationToCharacterIndex(double x, LocationToPositionAlgorithm algorithm) {
			return this.Layout.LocationToCharacterIndex(this.View, x, algorithm);
		}

		/// <summary>
		/// Determines the text offset that corresponds to the character boundary nearest to a target visual horizontal location.
		/// </summary>
		/// <param name="x">A horizontal location in pixels, relative to the left edge of the text area.</param>
		/// <param name="algorithm">
		/// A <see cref="LocationToPositionAlgorithm"/> value that specifies the algorithm that should be applied to correlate the location to
		/// the nearest character boundary.
		/// </param>
		/// <returns>The text offset that corresponds to the character boundary nearest to the specified <paramref name="x"/> location.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <see langword="null"/>.</exception>
		public int LocationToOffset(double x, LocationToPositionAlgorithm algorithm) {
			return this.Layout.LocationToOffset(this.View, x, algorithm);
		}		
		
		/// <summary>
		/// Determines the text position that corresponds to the character boundary nearest to a target visual horizontal location.
		/// </summary>
		/// <param name="x">A horizontal location in pixels, relative to the left edge of the text area.</param>
		/// <param name="algorithm">
		/// A <see cref="LocationToPositionAlgorithm"/> value that specifies the algorithm that should be applied to correlate the location to
		/// the nearest character boundary.
		/// </param>
		/// <returns>The text position that corresponds to the character boundary nearest to the specified <paramref name="x"/> location.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <see langword="null"/>.</exception>
		public TextPosition LocationToPosition(double x, LocationToPositionAlgorithm algorithm) {
			return this.LocationToPosition(x, algorithm, false);
		}

		/// <summary>
		/// Determines the text position that corresponds to the character boundary nearest to a target visual horizontal location.
		/// </summary>
		/// <param name="x">A horizontal location in pixels, relative to the left edge of the text area.</param>
		/// <param name="algorithm">
		/// A <see cref="LocationToPositionAlgorithm"/> value that specifies the algorithm that should be applied to correlate the location to
		/// the nearest character boundary.
		/// </param>
		/// <param name="forceVirtualSpace">If <see langword="true"/>, the returned position never has a zero virtual space width.</param>
		/// <returns>The text position that corresponds to the character boundary nearest to the specified <paramref name="x"/> location.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="algorithm"/> is <see langword="null"/>.</exception>
		public TextPosition LocationToPosition(double x, LocationToPositionAlgorithm algorithm, bool forceVirtualSpace) {
			return this.Layout.LocationToPosition(this.View, x, algorithm, forceVirtualSpace);
		}
		
		/// <summary>
		/// Gets the next <see cref="IEditorViewLine"/>.
		/// </summary>
		public IEditorViewLine NextLine { get { return this.View.GetViewLine((IEditorViewLine)this, 1); } }
		
		/// <summary>
		/// Gets the previous <see cref="IEditorViewLine"/>.
		/// </summary>
		public IEditorViewLine PreviousLine {
			get { return this.View.GetViewLine((IEditorViewLine)this, -1); }
		}
		
		/// <summary>
		/// Gets the line's tab stop level, which is the number of tabs required to indent the
		/// first non-whitespace character on the line based on its leading whitespace.
		/// </summary>
		public int TabStopLevel {
			get { 
				int tabSize = Math.Max(1, this.View.SyntaxEditor.Document.TabSize);
				return this.IndentAmount / tabSize; 
			}
			set {
				int tabStopLevel = Math.Max(0, value);
				
				// Calculate the indent
				string indentString = ((this.View.SyntaxEditor.Document.AutoConvertTabsToSpaces) ? 
					new string(' ', this.View.SyntaxEditor.Document.TabSize * tabStopLevel) :
					new string('\t', tabStopLevel));

				// Create the text change
				ITextChange textChange = this.View.CurrentSnapshot.CreateTextChange(TextChangeTypes.AutoIndent, 
					new EditorViewTextChangeOptions(this.View) { RetainSelection = true });

				// Replace the leading whitespace
				textChange.ReplaceText(new TextRange(this.StartOffset, this.FirstNonWhitespaceOffset), indentString);

				// Apply the change
				textChange.Apply();
			}
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="EditorViewLine"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents the current <see cref="EditorViewLine"/>.
		/// </returns>
		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Module.Get(MessageId.TextViewLineToString), this.TextRange);
		}
		
		/// <summary>
		/// Gets the view that contains the element.
		/// </summary>
		public IEditorView View { get { return (this.ViewCore as IEditorView); } }
		
		/// <summary>
		/// Gets the visibility state of the line.
		/// </summary>
		public override TextViewLineVisibility Visibility { get { return this.visibility; } }

		#endregion // IEditorViewLine Members
				
	}
}
