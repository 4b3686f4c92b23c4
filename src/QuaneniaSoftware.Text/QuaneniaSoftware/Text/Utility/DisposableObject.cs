using System;

namespace QuaneniaSoftware.Text.Utility {

	/// <summary>A base class that implements the dispose pattern.</summary>
	public abstract class DisposableObject : IDisposable {

		/// <summary>Releases the object's resources.</summary>
		public void Dispose() {
			this.Dispose(true);
		}

		/// <summary>Releases resources.</summary>
		protected virtual void Dispose(bool disposing) {}
	}
}
