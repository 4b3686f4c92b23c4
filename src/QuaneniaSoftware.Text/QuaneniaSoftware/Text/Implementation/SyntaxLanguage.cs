using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Text.Implementation {

	/// <summary>A language whose services are registered by type.</summary>
	public class SyntaxLanguage : ISyntaxLanguage {

		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		/// <summary>Initializes a new instance of the <c>SyntaxLanguage</c> class.</summary>
		public SyntaxLanguage(string key) {
			this.Key = key;
		}

		/// <inheritdoc/>
		public string Key { get; private set; }

		/// <inheritdoc/>
		public T GetService<T>() where T : class {
			object service;
			return (services.TryGetValue(typeof(T), out service) ? (T)service : null);
		}

		/// <summary>Registers <paramref name="service"/> as the language's service of type <typeparamref name="T"/>.</summary>
		public void RegisterService<T>(T service) where T : class {
			if (service == null)
				throw new ArgumentNullException("service");
			services[typeof(T)] = service;
		}

		/// <inheritdoc/>
		public override string ToString() {
			return this.Key;
		}
	}
}
