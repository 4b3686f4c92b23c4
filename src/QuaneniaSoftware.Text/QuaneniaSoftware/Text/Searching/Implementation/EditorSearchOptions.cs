using System.ComponentModel;

namespace QuaneniaSoftware.Text.Searching.Implementation {

	/// <summary>Holds the options of a find or replace operation.</summary>
	public class EditorSearchOptions : IEditorSearchOptions, INotifyPropertyChanged {

		private string findText;
		private string replaceText;
		private bool matchCase;
		private bool matchWholeWord;
		private bool searchUp;
		private ISearchPatternProvider patternProvider = SearchPatternProviders.Normal;

		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void Set<T>(ref T field, T value, string name) {
			if (object.Equals(field, value))
				return;
			field = value;
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>Gets or sets the text to find.</summary>
		public string FindText {
			get { return findText; }
			set { this.Set(ref findText, value, "FindText"); }
		}

		/// <summary>Gets or sets the replacement text.</summary>
		public string ReplaceText {
			get { return replaceText; }
			set { this.Set(ref replaceText, value, "ReplaceText"); }
		}

		/// <summary>Gets or sets whether the case of letters must match.</summary>
		public bool MatchCase {
			get { return matchCase; }
			set { this.Set(ref matchCase, value, "MatchCase"); }
		}

		/// <summary>Gets or sets whether only whole words match.</summary>
		public bool MatchWholeWord {
			get { return matchWholeWord; }
			set { this.Set(ref matchWholeWord, value, "MatchWholeWord"); }
		}

		/// <summary>Gets or sets whether to search towards the document start.</summary>
		public bool SearchUp {
			get { return searchUp; }
			set { this.Set(ref searchUp, value, "SearchUp"); }
		}

		/// <summary>Gets or sets the provider that turns the find text into a pattern.</summary>
		public ISearchPatternProvider PatternProvider {
			get { return patternProvider; }
			set { this.Set(ref patternProvider, value, "PatternProvider"); }
		}

	}

}
