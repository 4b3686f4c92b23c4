namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation {
    /// <summary>
    /// Represents a type of IntelliPrompt session.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
    public class IntelliPromptSessionType : IIntelliPromptSessionType {
	
		private bool areMultipleSessionsAllowed;
		private string key;
		
		/// <summary>
        /// Initializes a new instance of the <see cref="IntelliPromptSessionType"/> class.
        /// </summary>
		/// <param name="key">The key.</param>
		public IntelliPromptSessionType(string key) : this(key, false) {}
		
		/// <summary>
        /// Initializes a new instance of the <see cref="IntelliPromptSessionType"/> class.
        /// </summary>
		/// <param name="key">The key.</param>
		/// <param name="areMultipleSessionsAllowed">A value indicating whether multiple sessions will be allowed simultaneously.</param>
		public IntelliPromptSessionType(string key, bool areMultipleSessionsAllowed) {
            if (key == null) throw new System.ArgumentNullException("key");
			
			this.Key                        = key;
			this.AreMultipleSessionsAllowed = areMultipleSessionsAllowed;
		}
		
		/// <summary>
		/// Gets a value indicating whether multiple sessions of this type will be allowed simultaneously.
		/// </summary>
		public bool AreMultipleSessionsAllowed {
			get { return this.areMultipleSessionsAllowed; }
			private set { this.areMultipleSessionsAllowed = value; }
		}
		
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode() {
			return Key.GetHashCode();
		}

		/// <summary>
		/// Gets the key that identifies this type.
		/// </summary>
		public string Key {
			get { return this.key; }
			private set { this.key = value; }
		}
	}
}
