using System;

namespace QuaneniaSoftware.Text {

	/// <summary>Resolves type names.</summary>
	public static class TypeResolver {

		/// <summary>Returns the type named by <paramref name="typeName"/> ("Namespace.Type" or "Namespace.Type, Assembly"), searching the loaded assemblies too; <c>null</c> if not found.</summary>
		public static Type Resolve(string typeName) {
			if (string.IsNullOrEmpty(typeName))
				return null;
			Type type = Type.GetType(typeName, false);
			if (type != null)
				return type;
			string name = typeName;
			string assemblyName = null;
			int comma = typeName.IndexOf(',');
			if (comma != -1) {
				name = typeName.Substring(0, comma).Trim();
				assemblyName = typeName.Substring(comma + 1).Trim();
				int nextComma = assemblyName.IndexOf(',');
				if (nextComma != -1)
					assemblyName = assemblyName.Substring(0, nextComma).Trim();
			}
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				if ((assemblyName != null) && !string.Equals(assembly.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase))
					continue;
				type = assembly.GetType(name, false);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
