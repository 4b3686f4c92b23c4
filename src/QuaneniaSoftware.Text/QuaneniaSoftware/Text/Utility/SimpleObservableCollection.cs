using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace QuaneniaSoftware.Text.Utility {

	/// <summary>A list that raises change notifications and lets subclasses react to added and removed items.</summary>
	public class SimpleObservableCollection<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged {

		private readonly List<T> items = new List<T>();

		/// <inheritdoc/>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Gets the number of items.</summary>
		public int Count {
			get { return items.Count; }
		}

		/// <summary>Gets whether the collection is read-only (it is not).</summary>
		public bool IsReadOnly {
			get { return false; }
		}

		/// <summary>Gets or sets the item at <paramref name="index"/>.</summary>
		public T this[int index] {
			get { return items[index]; }
			set {
				T oldItem = items[index];
				items[index] = value;
				this.OnItemRemoved(index, oldItem);
				this.OnItemAdded(index, value);
				this.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
			}
		}

		/// <summary>Adds an item at the end.</summary>
		public void Add(T item) {
			this.Insert(items.Count, item);
		}

		/// <summary>Inserts an item.</summary>
		public void Insert(int index, T item) {
			items.Insert(index, item);
			this.OnItemAdded(index, item);
			this.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		/// <summary>Removes an item; returns whether it was present.</summary>
		public bool Remove(T item) {
			int index = items.IndexOf(item);
			if (index == -1)
				return false;
			this.RemoveAt(index);
			return true;
		}

		/// <summary>Removes the item at <paramref name="index"/>.</summary>
		public void RemoveAt(int index) {
			T item = items[index];
			items.RemoveAt(index);
			this.OnItemRemoved(index, item);
			this.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
		}

		/// <summary>Removes every item.</summary>
		public void Clear() {
			for (int index = items.Count - 1; index >= 0; index--) {
				T item = items[index];
				items.RemoveAt(index);
				this.OnItemRemoved(index, item);
			}
			this.RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>Gets whether the item is present.</summary>
		public bool Contains(T item) {
			return items.Contains(item);
		}

		/// <summary>Returns the index of the item, or <c>-1</c>.</summary>
		public int IndexOf(T item) {
			return items.IndexOf(item);
		}

		/// <summary>Copies the items to an array.</summary>
		public void CopyTo(T[] array, int arrayIndex) {
			items.CopyTo(array, arrayIndex);
		}

		/// <inheritdoc/>
		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}

		/// <summary>Called after an item was added.</summary>
		protected virtual void OnItemAdded(int index, T value) {}

		/// <summary>Called after an item was removed.</summary>
		protected virtual void OnItemRemoved(int index, T value) {}

		private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e) {
			PropertyChangedEventHandler propertyHandler = this.PropertyChanged;
			if (propertyHandler != null) {
				propertyHandler(this, new PropertyChangedEventArgs("Count"));
				propertyHandler(this, new PropertyChangedEventArgs("Item[]"));
			}
			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
			if (handler != null)
				handler(this, e);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}

		object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		bool IList.IsFixedSize {
			get { return false; }
		}

		int IList.Add(object value) {
			this.Add((T)value);
			return items.Count - 1;
		}

		bool IList.Contains(object value) {
			return (value is T) && this.Contains((T)value);
		}

		int IList.IndexOf(object value) {
			return (value is T ? this.IndexOf((T)value) : -1);
		}

		void IList.Insert(int index, object value) {
			this.Insert(index, (T)value);
		}

		void IList.Remove(object value) {
			if (value is T)
				this.Remove((T)value);
		}

		void ICollection.CopyTo(Array array, int index) {
			((ICollection)items).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		object ICollection.SyncRoot {
			get { return this; }
		}
	}
}
