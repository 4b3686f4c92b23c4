using System;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>Represents a classification type identified by its key.</summary>
	public class ClassificationType : IClassificationType {

		private readonly string key;
		private readonly string description;

		/// <summary>Initializes a new instance of the <c>ClassificationType</c> class.</summary>
		public ClassificationType(string key) : this(key, key) {}

		/// <summary>Initializes a new instance of the <c>ClassificationType</c> class.</summary>
		public ClassificationType(string key, string description) {
			if (key == null)
				throw new ArgumentNullException("key");
			this.key = key;
			this.description = description;
		}

		/// <summary>Gets the unique key of the classification type.</summary>
		public string Key {
			get { return key; }
		}

		/// <summary>Gets the description of the classification type.</summary>
		public string Description {
			get { return description; }
		}

		/// <summary>Returns the description.</summary>
		public override string ToString() {
			return description;
		}

	}

}
