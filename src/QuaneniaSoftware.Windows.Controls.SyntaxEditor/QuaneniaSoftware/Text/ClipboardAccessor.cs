using System.Runtime.InteropServices;
using System.Windows;

namespace QuaneniaSoftware.Text {

	/// <summary>Reads and writes the system clipboard as <see cref="IDataStore"/>s.</summary>
	public static class ClipboardAccessor {

		/// <summary>Returns a new, empty data store that can go to the clipboard.</summary>
		public static IDataStore CreateDataStore() {
			return new DataObjectDataStore(new DataObject());
		}

		/// <summary>Returns the clipboard's contents, or <c>null</c> when the clipboard cannot be read.</summary>
		public static IDataStore GetClipboardContents() {
			try {
				IDataObject dataObject = Clipboard.GetDataObject();
				return (dataObject != null ? new DataObjectDataStore(dataObject) : null);
			}
			catch (ExternalException) {
				return null;
			}
		}

		/// <summary>Returns the data store to paste from: the clipboard's contents.</summary>
		public static IDataStore GetDataStore() {
			return GetClipboardContents();
		}

		/// <summary>Puts a data store made by <see cref="CreateDataStore"/> on the clipboard.</summary>
		public static void SetClipboardContents(IDataStore dataStore) {
			DataObjectDataStore dataObjectStore = dataStore as DataObjectDataStore;
			if (dataObjectStore != null)
				Clipboard.SetDataObject(dataObjectStore.DataObject, true);
		}

		/// <summary>An <see cref="IDataStore"/> over a WPF <see cref="IDataObject"/>.</summary>
		private class DataObjectDataStore : IDataStore {

			internal DataObjectDataStore(IDataObject dataObject) {
				this.DataObject = dataObject;
			}

			internal IDataObject DataObject { get; private set; }

			public object GetData(string format) {
				return this.DataObject.GetData(format);
			}

			public bool GetDataPresent(string format) {
				return this.DataObject.GetDataPresent(format);
			}

			public void SetData(string format, object data, bool autoConvert) {
				this.DataObject.SetData(format, data, autoConvert);
			}
		}
	}
}
