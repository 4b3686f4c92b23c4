namespace QuaneniaSoftware.Text {

	/// <summary>A version of a document's text, linked to the change that leads to the next version.</summary>
	public interface ITextVersion {

		/// <summary>Gets the document.</summary>
		ITextDocument Document { get; }

		/// <summary>Gets the version number (0 for the first).</summary>
		int Number { get; }

		/// <summary>Gets the change that made the next version, or <c>null</c> for the latest version.</summary>
		ITextChange Change { get; }

		/// <summary>Gets the next version, or <c>null</c> for the latest version.</summary>
		ITextVersion Next { get; }
	}

	/// <summary>A text range that is tracked through the versions of a document.</summary>
	public interface ITextVersionRange {

		/// <summary>Gets the document.</summary>
		ITextDocument Document { get; }

		/// <summary>Returns the range as it stands in <paramref name="snapshot"/> (<see cref="TextSnapshotRange.Deleted"/> when lost).</summary>
		TextSnapshotRange Translate(ITextSnapshot snapshot);
	}
}
