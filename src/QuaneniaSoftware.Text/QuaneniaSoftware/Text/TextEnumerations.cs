using System;

namespace QuaneniaSoftware.Text {

	/// <summary>Specifies how the offsets of the operations added to an <see cref="ITextChange"/> are read.</summary>
	public enum TextChangeOffsetDelta {
		/// <summary>Each operation's offsets refer to the text as left by the operations added before it.</summary>
		None,
		/// <summary>
		/// Each operation's offsets refer to the original snapshot and operations are added in ascending order;
		/// the length deltas of earlier operations are added to them.
		/// </summary>
		SequentialOnly
	}

	/// <summary>Specifies how a range is tracked across text changes.</summary>
	[Flags]
	public enum TextRangeTrackingModes {
		/// <summary>Text inserted at either edge stays outside the range.</summary>
		Default = 0x0,
		/// <summary>Text inserted at the start edge goes inside the range.</summary>
		ExpandLeftEdge = 0x1,
		/// <summary>Text inserted at the end edge goes inside the range.</summary>
		ExpandRightEdge = 0x2,
		/// <summary>Text inserted at either edge goes inside the range.</summary>
		ExpandBothEdges = ExpandLeftEdge | ExpandRightEdge,
		/// <summary>The range is lost when a deletion leaves it zero-length.</summary>
		DeleteWhenZeroLength = 0x4,
		/// <summary>The range is lost when a change covers one of its edges and part of it.</summary>
		DeleteWhenEdgeChanged = 0x8
	}

	/// <summary>Specifies when whitespace is trimmed automatically.</summary>
	[Flags]
	public enum WhitespaceTrimModes {
		/// <summary>No trimming.</summary>
		None = 0x0,
		/// <summary>Trailing whitespace is trimmed from each line of pasted text.</summary>
		TrailingOnPaste = 0x1
	}

	/// <summary>Specifies how a new line is indented.</summary>
	public enum IndentMode {
		/// <summary>No indent.</summary>
		None,
		/// <summary>The language's indent provider decides.</summary>
		Smart
	}
}
