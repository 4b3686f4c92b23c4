using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text {

	/// <summary>Data stored in named formats, such as clipboard data.</summary>
	public interface IDataStore {

		/// <summary>Returns the data in <paramref name="format"/>, or <c>null</c>.</summary>
		object GetData(string format);

		/// <summary>Gets whether data is present in <paramref name="format"/> (or convertible to it).</summary>
		bool GetDataPresent(string format);

		/// <summary>Stores data; <paramref name="autoConvert"/> lets text be read in the other text formats.</summary>
		void SetData(string format, object data, bool autoConvert);
	}

	/// <summary>An <see cref="IDataStore"/> held in memory.</summary>
	public class SimpleDataStore : IDataStore {

		private static readonly string[] textFormats = new string[] { "UnicodeText", "Text", "OEMText" };
		private readonly Dictionary<string, object> data = new Dictionary<string, object>();
		private readonly HashSet<string> convertibleFormats = new HashSet<string>();

		/// <inheritdoc/>
		public object GetData(string format) {
			object value;
			if ((format != null) && data.TryGetValue(format, out value))
				return value;
			if (Array.IndexOf(textFormats, format) != -1) {
				foreach (string textFormat in textFormats) {
					if (convertibleFormats.Contains(textFormat) && data.TryGetValue(textFormat, out value))
						return value;
				}
			}
			return null;
		}

		/// <inheritdoc/>
		public bool GetDataPresent(string format) {
			return this.GetData(format) != null;
		}

		/// <inheritdoc/>
		public void SetData(string format, object data, bool autoConvert) {
			if (format == null)
				throw new ArgumentNullException("format");
			this.data[format] = data;
			if (autoConvert && (data is string))
				convertibleFormats.Add(format);
			else
				convertibleFormats.Remove(format);
		}
	}
}
