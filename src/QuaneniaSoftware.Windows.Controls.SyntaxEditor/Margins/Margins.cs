using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuaneniaSoftware.Text.Utility;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins {

	/// <summary>
	/// The placements of editor view margins.
	/// </summary>
	public enum EditorViewMarginPlacement {
		ScrollableLeft,
		ScrollableTop,
		ScrollableRight,
		ScrollableBottom,
		FixedLeft,
		FixedTop,
		FixedRight,
		FixedBottom
	}

	/// <summary>
	/// The placements of printer view margins.
	/// </summary>
	public enum PrinterViewMarginPlacement {
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// A margin of a text view.
	/// </summary>
	public interface ITextViewMargin : IOrderable {
		FrameworkElement VisualElement { get; }
	}

	/// <summary>
	/// A margin of an editor view.
	/// </summary>
	public interface IEditorViewMargin : ITextViewMargin {
		EditorViewMarginPlacement Placement { get; }
	}

	/// <summary>
	/// A margin of a printer view.
	/// </summary>
	public interface IPrinterViewMargin : ITextViewMargin {
		PrinterViewMarginPlacement Placement { get; }
	}

	/// <summary>
	/// The margins of a printer view.
	/// </summary>
	public interface IPrinterViewMarginCollection : IEnumerable<IPrinterViewMargin> {
		int Count { get; }
	}

	/// <summary>
	/// Creates the margins of a printer view.
	/// </summary>
	public interface IPrinterViewMarginFactory {
		IPrinterViewMarginCollection CreateMargins(IPrinterView view);
	}

	/// <summary>
	/// The ordering keys of the built-in editor margins.
	/// </summary>
	public static class EditorViewMarginOrderings {
		public const string SelectionOrdering = EditorSelectionMargin.MarginKey;
	}

	/// <summary>
	/// The margins of an editor view.
	/// </summary>
	public class EditorViewMarginCollection : List<IEditorViewMargin> {
		/// <summary>
		/// Returns the margins at a placement, sorted by their orderings.
		/// </summary>
		public IEditorViewMargin[] Get(EditorViewMarginPlacement placement) {
			return OrderableHelper.Sort(this.Where(m => m.Placement == placement).ToArray());
		}
	}

	/// <summary>
	/// Creates the built-in printer margins.
	/// </summary>
	public class DefaultPrinterViewMarginFactory : IPrinterViewMarginFactory {
		public IPrinterViewMarginCollection CreateMargins(IPrinterView view) {
			Implementation.PrinterViewMarginCollection margins = new Implementation.PrinterViewMarginCollection();
			margins.Add(new PrinterDocumentTitleMargin(view));
			margins.Add(new PrinterLineNumberMargin(view));
			margins.Add(new PrinterWordWrapGlyphMargin(view));
			margins.Add(new PrinterPageNumberMargin(view));
			return margins;
		}
	}
}

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Margins.Implementation {

	/// <summary>
	/// The margins of a printer view.
	/// </summary>
	public class PrinterViewMarginCollection : IPrinterViewMarginCollection {
		private List<IPrinterViewMargin> margins = new List<IPrinterViewMargin>();

		public int Count {
			get { return this.margins.Count; }
		}

		public void Add(IPrinterViewMargin margin) {
			if (margin == null)
				throw new ArgumentNullException("margin");
			this.margins.Add(margin);
		}

		public void Clear() {
			this.margins.Clear();
		}

		public IPrinterViewMargin[] Get(PrinterViewMarginPlacement placement) {
			return this.margins.Where(m => m.Placement == placement).ToArray();
		}

		public IEnumerator<IPrinterViewMargin> GetEnumerator() {
			return this.margins.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
	}
}
