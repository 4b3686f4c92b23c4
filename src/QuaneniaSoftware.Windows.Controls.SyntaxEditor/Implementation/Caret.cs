namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation {
		using System;
		using QuaneniaSoftware.Products.SyntaxEditor;
		using QuaneniaSoftware.Text;

		/// <summary>
		/// Implements <see cref="ICaret"/>.
		/// </summary>
		internal class Caret : ICaret {
				#region Private Members

				private int          blinkInterval			= 500;
				private byte         insertWidth			= 1;
				private byte         overwriteWidth		= 1;
				private CaretStyle   overwriteStyle		= CaretStyle.Block;

				private CaretStyle   pInsertStyle;
				private bool         pIsVisible;
				private SyntaxEditor pOwner;
				private bool         pBlinkingSuspended;

				#endregion

				#region Constructor

				/// <summary>
				/// Initializes a new instance of the <b>Caret</b> class.
				/// </summary>
				internal Caret(SyntaxEditor owner) {
						// Cache the caret owner
						this.pOwner = owner;
				}

				#endregion

				#region Events

						#region Changed Event

				/// <summary>
				/// Occurs when the caret changes.
				/// </summary>
				internal event EventHandler Changed;

				/// <summary>
				/// Raises the <see cref="Changed"/> event.
				/// </summary>
				/// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
				private void OnChanged(EventArgs e) {
						EventHandler handler = Changed;
						if (handler != null) handler(this, e);
				}

						#endregion

						#region VisibleChanged Event

				/// <summary>
				/// Occurs when the <see cref="IsVisible"/> property changes.
				/// </summary>
				internal event EventHandler VisibleChanged;

				/// <summary>
				/// Raises the <see cref="VisibleChanged"/> event.
				/// </summary>
				/// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
				private void OnVisibleChanged(EventArgs e) {
						EventHandler handler = VisibleChanged;
						if (handler != null) handler(this, e);
				}

						#endregion

				#endregion

				#region Internal Methods

				/// <summary>
				/// Tick handler of a timer.
				/// </summary>
				/// <param name="timer">The <see cref="UniversalTimer"/> that represents the timer.</param>
				internal void BlinkingTimer_Tick(UniversalTimer timer) {
						// Check to see if a suspension is in effect
						if (pBlinkingSuspended) {
								// Cancel the suspension
								pBlinkingSuspended= false;

								// Restart the timer
								timer.Start(0);
						}
						else {
								// Toogle the visibility
								this.IsVisible = !this.IsVisible;

								// Check to see if the interval is infinite
								if (blinkInterval <= 0) return;
				
								// Restart the timer
								timer.StartOnce(0, blinkInterval);
						}
				}

				#endregion

				/// <summary>
				/// Cancels the blinking suspension.
				/// </summary>
				private void CancelBlinkingSuspension() {
						// Cancel the suspension
						pBlinkingSuspended = false;

						// Raise the event
						OnVisibleChanged(EventArgs.Empty);
				}

				#region ICaret Members

				/// <summary>
				/// Gets or sets the interval in milliseconds for the blinking of the caret.
				/// </summary>
				/// <value>The interval in milliseconds for the blinking of the caret.</value>
				public int BlinkInterval {
						get { return blinkInterval; }
						set {
								if (blinkInterval != value) {
										blinkInterval = value;
										
										// Resume blinking
										ResumeBlinking();
								}
						}
				}

				/// <summary>
				/// Gets the column of the caret.
				/// </summary>
				/// <value>The column of the caret.</value>
				public int CharacterColumn {
						get {
								return pOwner.ActiveView.GetCharacterColumn(this.Position);
						}
				}

				/// <summary>
				/// Gets the display column of the caret.
				/// </summary>
				/// <value>The display column of the caret.</value>
				public int DisplayCharacterColumn {
						get {
								return this.CharacterColumn + 1;
						}
				}

				/// <summary>
				/// Gets the display position of the caret.
				/// </summary>
				/// <value>An <see cref="TextPosition"/> that represents the display position of the caret.</value>
				[Obsolete("Use the Position property instead, as TextPosition structures now have DisplayLine and DisplayCharacter properties that are one-based.  This DisplayPosition property will be removed in a future version.")]
				public TextPosition DisplayPosition {
						get {
								TextPosition position = this.Position;
								return new TextPosition(position.Line + 1, position.Character + 1);
						}
				}

				/// <summary>
				/// Gets or sets the insert style of the caret.
				/// </summary>
				public CaretStyle InsertStyle {
						get { return pInsertStyle; }
						set {
								// Suspend blinking
								SuspendBlinking(false);

								// Store the new value
								pInsertStyle = value;

								// Resume blinking
								ResumeBlinking();
						}
				}

				/// <summary>
				/// Gets or sets the insert width.
				/// </summary>
				/// <value>The insert width in pixels (from 1 to 8).</value>
				/// <exception cref="ArgumentOutOfRangeException">The <see cref="InsertWidth"/> is less than or equal to 0 or greater than 8.</exception>
				public int InsertWidth {
						get { return insertWidth; }
						set {
								// Ensure the value is within the 1-8 range
								if ((value <= 0) || (value > 8)) throw new ArgumentOutOfRangeException        ("value", SR.GetString(SRName.ExInvalidCaretWidth));

								// Suspend blinking
								SuspendBlinking(false);

								// Store the new value
								insertWidth = (byte)value;

								// Resume blinking
								ResumeBlinking();
						}
				}

				/// <summary>
				/// Gets a value indicating whether the caret is visible.
				/// </summary>
				/// <value><c>true</c> if the caret is visible; otherwise, <c>false</c>.</value>
				public bool IsVisible {
						get { return pIsVisible; }
						internal set {
								// Set the value of the private member
								pIsVisible = value;

								OnChanged(EventArgs.Empty);
						}
				}

				/// <summary>
				/// Gets or sets the character offset of the caret.
				/// </summary>
				/// <value>The character offset of the caret.</value>
				public int Offset {
						get { return pOwner.ActiveView.Selection.EndOffset; }
						set { pOwner.ActiveView.Selection.StartOffset = value; }
				}

				/// <summary>
				/// Gets or sets the overwrite style.
				/// </summary>
				public CaretStyle OverwriteStyle {
						get { return overwriteStyle; }
						set {
								// Suspend blinking
								SuspendBlinking(false);

								// Store the new value
								overwriteStyle = value;

								// Resume blinking
								ResumeBlinking();
						}
				}


				/// <summary>
				/// Gets or sets the overwrite width.
				/// </summary>
				/// <value>The overwrite width in pixels (from 1 to 8).</value>
				/// <exception cref="ArgumentOutOfRangeException">The <see cref="OverwriteWidth"/> is less than or equal to 0 or greater than 8.</exception>
				public int OverwriteWidth {
						get { return overwriteWidth; }
						set {
								// Ensure the value is within the 1-8 range
								if ((value <= 0) || (value > 8)) throw new ArgumentOutOfRangeException        ("value", SR.GetString(SRName.ExInvalidCaretWidth));

								// Suspend blinking
								SuspendBlinking(false);

								// Store the new value
								overwriteWidth = (byte)value;

								// Resume blinking
								ResumeBlinking();
						}
				}

				/// <summary>
				/// Gets or sets the position of the caret.
				/// </summary>
				/// <value>An <see cref="TextPosition"/> that represents the position of the caret.</value>
				public TextPosition Position {
						get { return pOwner.ActiveView.Selection.EndPosition; }
						set { pOwner.ActiveView.Selection.StartPosition = value; }
				}

				/// <summary>
				/// Resumes blinking.
				/// </summary>
				public void ResumeBlinking() {

						// Set the caret as visible
						this.IsVisible = true;

						// Cancel the suspension
						CancelBlinkingSuspension();
				}

				/// <summary>
				/// Suspends blinking and optionally sets the caret visibility.
				/// </summary>
				/// <param name="show"><b>true</b> to show the caret; otherwise <b>false</b> to hide the caret.</param>
				public void SuspendBlinking(bool show) {
						// Set the blinking suspension state
						pBlinkingSuspended = true;

						// Set the caret visibility
						this.IsVisible = show;
				}

				#endregion
		}
}
