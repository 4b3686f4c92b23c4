using System;

namespace QuaneniaSoftware.Text.Parsing.LLParser.Debugging.Implementation {

	/// <summary>Base of debugger objects that are passed across a remoting boundary and never expire there.</summary>
	public abstract class InfiniteLifetimeObjectBase : MarshalByRefObject {

		/// <summary>Returns <c>null</c>: the object's lease never expires.</summary>
		public override object InitializeLifetimeService() {
			return null;
		}

	}

}
