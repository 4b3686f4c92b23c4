using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Utility {

	/// <summary>A dictionary of properties keyed by any object (often a type).</summary>
	public class PropertyDictionary : Dictionary<object, object> {

		/// <summary>Gets the value of <paramref name="key"/> when it is present and of type <typeparamref name="T"/>.</summary>
		public bool TryGetValue<T>(object key, out T value) {
			object item;
			if (base.TryGetValue(key, out item) && (item is T)) {
				value = (T)item;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
