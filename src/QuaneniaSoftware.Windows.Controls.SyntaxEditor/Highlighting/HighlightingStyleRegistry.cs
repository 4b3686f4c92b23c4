using System;
using System.Collections.Generic;
using QuaneniaSoftware.Text;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting {

	/// <summary>
	/// Maps classification types (by key) to highlighting styles.
	/// </summary>
	public class HighlightingStyleRegistry : IHighlightingStyleRegistry {

		private readonly Dictionary<string, IHighlightingStyle> styles = new Dictionary<string, IHighlightingStyle>();

		/// <summary>Gets the style registered for the classification type, or <c>null</c>.</summary>
		public IHighlightingStyle this[IClassificationType classificationType] {
			get {
				IHighlightingStyle style;
				if ((classificationType != null) && (classificationType.Key != null) && (styles.TryGetValue(classificationType.Key, out style)))
					return style;
				return null;
			}
		}

		/// <summary>Registers a style for a classification type, replacing any previous one.</summary>
		public void Register(IClassificationType classificationType, IHighlightingStyle style) {
			if (classificationType == null)
				throw new ArgumentNullException("classificationType");
			if (style == null)
				throw new ArgumentNullException("style");
			styles[classificationType.Key] = style;
		}

	}

}
