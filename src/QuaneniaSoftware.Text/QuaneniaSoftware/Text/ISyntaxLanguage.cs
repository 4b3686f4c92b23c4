namespace QuaneniaSoftware.Text {

	/// <summary>Finds services by type.</summary>
	public interface IServiceLocator {

		/// <summary>Returns the service of type <typeparamref name="T"/>, or <c>null</c>.</summary>
		T GetService<T>() where T : class;
	}

	/// <summary>A language, which supplies its services (line commenter, text formatter, indent provider, …) to documents.</summary>
	public interface ISyntaxLanguage : IServiceLocator {

		/// <summary>Gets the key (name) of the language.</summary>
		string Key { get; }
	}

	/// <summary>Comments and uncomments lines.</summary>
	public interface ILineCommenter {

		/// <summary>Comments the lines the range touches; returns whether the text changed.</summary>
		bool Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options);

		/// <summary>Uncomments the lines the range touches; returns whether the text changed.</summary>
		bool Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options);
	}

	/// <summary>Formats text.</summary>
	public interface ITextFormatter {

		/// <summary>Formats the lines the range touches.</summary>
		void Format(TextSnapshotRange snapshotRange);
	}

	/// <summary>Decides the indent of a new line.</summary>
	public interface IIndentProvider {

		/// <summary>Gets the indent mode.</summary>
		IndentMode Mode { get; }

		/// <summary>Returns the indent, in columns, of a line started at <paramref name="snapshotOffset"/>.</summary>
		int GetIndentAmount(TextSnapshotOffset snapshotOffset, int defaultAmount);
	}

	/// <summary>Extension methods that find a language's services.</summary>
	public static class SyntaxLanguageExtensions {

		/// <summary>Returns the language's <see cref="ITextFormatter"/>, or <c>null</c>.</summary>
		public static ITextFormatter GetTextFormatter(this ISyntaxLanguage language) {
			return (language != null ? language.GetService<ITextFormatter>() : null);
		}
	}
}
