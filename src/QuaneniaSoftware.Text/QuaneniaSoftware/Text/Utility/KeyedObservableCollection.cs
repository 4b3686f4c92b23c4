namespace QuaneniaSoftware.Text.Utility {

	/// <summary>An observable list of <see cref="IKeyedObject"/> items that can be found by key.</summary>
	public class KeyedObservableCollection<T> : SimpleObservableCollection<T> where T : IKeyedObject {

		/// <summary>Gets the first item with the key, or the default value.</summary>
		public T this[string key] {
			get {
				int index = this.IndexOf(key);
				return (index != -1 ? this[index] : default(T));
			}
		}

		/// <summary>Gets whether an item with the key is present.</summary>
		public bool Contains(string key) {
			return this.IndexOf(key) != -1;
		}

		/// <summary>Returns the index of the first item with the key, or <c>-1</c>.</summary>
		public int IndexOf(string key) {
			for (int index = 0; index < this.Count; index++) {
				T item = this[index];
				if ((item != null) && (item.Key == key))
					return index;
			}
			return -1;
		}
	}
}
