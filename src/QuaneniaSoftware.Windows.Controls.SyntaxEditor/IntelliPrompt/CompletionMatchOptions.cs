using System;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt {

	/// <summary>
	/// Specifies how typed text is matched against completion items.
	/// </summary>
	[Flags]
	public enum CompletionMatchOptions {

		/// <summary>Plain, case-sensitive matching of the auto-complete text.</summary>
		None = 0x0,

		/// <summary>Case is ignored.</summary>
		IsCaseInsensitive = 0x1,

		/// <summary>The display text is matched instead of the auto-complete text.</summary>
		TargetsDisplayText = 0x2,

		/// <summary>Acronyms (the fuzzy matcher) are matched.</summary>
		UseAcronyms = 0x4,

		/// <summary>Shorthand (characters in order) is matched.</summary>
		UseShorthand = 0x8,

	}

	/// <summary>
	/// Specifies whether a completion item is fully or partially selected.
	/// </summary>
	public enum CompletionSelectionState {

		/// <summary>The item is the best partial match.</summary>
		Partial,

		/// <summary>The item matches fully.</summary>
		Full,

	}

}
