using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Outlining;

namespace QuaneniaSoftware.Text {

	/// <summary>
	/// A code document edited in a SyntaxEditor, with its editing options and outlining.
	/// </summary>
	public interface IEditorDocument : ICodeDocument {
		bool AutoConvertTabsToSpaces { get; set; }
		IOutliningManager OutliningManager { get; }
		OutliningMode OutliningMode { get; set; }
		WhitespaceTrimModes WhitespaceTrimModes { get; set; }
	}

	/// <summary>
	/// The document a SyntaxEditor creates when none is given.
	/// </summary>
	public class EditorDocument : CodeDocument, IEditorDocument {
		private OutliningManager outliningManager;
		private OutliningMode outliningMode;

		public EditorDocument() : this(string.Empty) {
		}

		public EditorDocument(string text) : base(text) {
			this.outliningManager = new OutliningManager(this);
			this.OutliningMode = OutliningMode.Automatic;
		}

		public bool AutoConvertTabsToSpaces { get; set; }

		public IOutliningManager OutliningManager {
			get { return this.outliningManager; }
		}

		/// <summary>
		/// Gets or sets the outlining modes the document allows; the outlining manager starts in this mode.
		/// </summary>
		public OutliningMode OutliningMode {
			get { return this.outliningMode; }
			set {
				this.outliningMode = value;
				this.outliningManager.ActiveMode = value;
			}
		}

		public WhitespaceTrimModes WhitespaceTrimModes { get; set; }
	}
}
