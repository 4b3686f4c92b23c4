using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using QuaneniaSoftware.Products.SyntaxEditor;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions {
	/// <summary>
	/// Represents a macro action that holds a sequence of edit actions.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class MacroAction : EditActionBase, IEnumerable<IEditAction> {

		private List<IEditAction> internalActions = new List<IEditAction>();

		/// <summary>
		/// Explicit implementation of the old, non-generic <see cref="IEnumerable.GetEnumerator"/>.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.internalActions.GetEnumerator();
		}

		/// <summary>
		/// Adds an <see cref="IEditAction"/> to this <see cref="MacroAction"/>.
		/// </summary>
		/// <param name="action">The <see cref="IEditAction"/> to add.</param>
		/// <exception cref="System.ArgumentException">
		///		<ul>
		///			<li><i>action</i> is a macro.</li>
		///			<li><i>action</i> cannot be recorded as part of a macro.</li>
		///		</ul>
		///	</exception>
		/// <exception cref="System.ArgumentNullException">
		///		<i>action</i> is <see langword="null"/>.
		///	</exception>
		public void Add(IEditAction action) {
			if (action == null) throw new ArgumentNullException("macro");
			if (!action.CanRecordInMacro) throw new ArgumentException(SR.GetString(SRName.ExEditActionCannotRecord));
			this.internalActions.Add(action);
		}

		/// <summary>
		/// When overridden in a derived class, indicates if the edit action can be recorded in a macro.
		/// </summary>
		public override bool CanRecordInMacro {
			get {
				return false;
			}
		}

		/// <summary>
		/// Gets the number of children edit actions the <see cref="MacroAction"/> holds.
		/// </summary>
		/// <value>A <see cref="System.Int32"/> representing the number of children edit actions the <see cref="MacroAction"/> holds.</value>
		public int Count { get { return this.internalActions.Count; } }


		/// <summary>
		/// Executes the edit action.
		/// </summary>
		/// <param name="view">The <see cref="IEditorView"/> to use as context when executing the edit action.</param>
		/// <exception cref="System.ArgumentNullException">
		///		<i>view</i> is <see langword="null"/>.
		///	</exception>
		public override void Execute(IEditorView view) {
			if (view == null) throw new ArgumentNullException("view");
			foreach (IEditAction action in this.internalActions) {
				view.ExecuteEditAction(action);
			}
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the items in the collection.
		/// </summary>
		/// <returns>An <see cref="System.Collections.IEnumerator"/> for the collection.</returns>
		public IEnumerator<IEditAction> GetEnumerator() {
			return this.internalActions.GetEnumerator();
		}

		/// <summary>
		/// Reads data into this instance from the specified XML reader.
		/// </summary>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> object to read from.</param>
		public override void ReadFromXml(System.Xml.XmlReader reader) {
			if (reader == null) throw new ArgumentNullException("reader");

			// Advance into the Actions node
			reader.Read();
			if (reader.IsEmptyElement) return;
			int startDepth = reader.Depth;

			// Advance into the Action node
			reader.Read();

			// Get type info
			System.Type actionType = null;
			IEditAction newAction = null;
			System.Xml.XmlNodeType nodeType;
			string nodeTypeName;
			while ((!reader.EOF) && (reader.Depth > startDepth)) {
				nodeType = reader.NodeType;
				if (nodeType == System.Xml.XmlNodeType.Element) {
					nodeTypeName = reader.Name;
					if (nodeTypeName == "Action") {
						string actionTypeName = reader.GetAttribute("name");
						string actionAssemblyName = reader.GetAttribute("assembly");
						actionType = TypeResolver.Resolve(String.Format(CultureInfo.InvariantCulture, "{0}, {1}", actionTypeName, actionAssemblyName));
						if ((actionType != null) && (typeof(IEditAction).IsAssignableFrom(actionType))) {
							newAction = Activator.CreateInstance(actionType) as IEditAction;
							if (newAction != null) {
								newAction.ReadFromXml(reader);
								this.Add(newAction);
							}
						}
					}
				}
				reader.Read();
			}
		}

		/// <summary>
		/// Gets the <see cref="IEditAction"/> at the specified index.
		/// </summary>
		/// <param name="index">The index of the <see cref="IEditAction"/> to return.</param>
		/// <value>The <see cref="IEditAction"/> at the specified index.</value>
		public IEditAction this[int index] {
			get {
				return this.internalActions[index];
			}
		}

		/// <summary>
		/// Writes this instance to the specified XML writer.
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> object to write to.</param>
		public override void WriteToXml(System.Xml.XmlWriter writer) {
			if (writer == null) throw new ArgumentNullException("writer");

			string assemblyName;
			int index;
			writer.WriteStartElement("Actions");
			IEnumerator<IEditAction> enumerator = this.GetEnumerator();
			try {
				while (enumerator.MoveNext()) {
					IEditAction item = enumerator.Current;
					writer.WriteStartElement("Action");

					// Determine the file name where the type is located
					assemblyName = item.GetType().Assembly.FullName;
					index = assemblyName.IndexOf(',');

					if (index > 0) {
						assemblyName = assemblyName.Substring(0, index);
					}
					writer.WriteAttributeString("assembly", assemblyName);
					writer.WriteAttributeString("name", item.GetType().FullName);
					item.WriteToXml(writer);
					writer.WriteEndElement();
				}
			} finally {
				if (enumerator != null) enumerator.Dispose();
			}
			writer.WriteEndElement();
		}
	}
}
