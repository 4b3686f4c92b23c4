namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives
{


	#region TextStylePreview

	/// <summary>
	/// A control that shows a preview of a text elements style.
	/// </summary>
	[System.Windows.TemplatePart(Name = TextStylePreview.PART_TextBlock, Type = typeof(System.Windows.Controls.TextBlock))]
	public class TextStylePreview : System.Windows.Controls.Control
	{

		// Fields
		private const string PART_TextBlock = "PART_TextBlock";
		public static readonly System.Windows.DependencyProperty HighlightingStyleProperty;
		public static readonly System.Windows.DependencyProperty HighlightingStyleRegistryProperty;
		private System.WeakReference highlightingStyleReference;


		// Methods

		/// <summary>
		/// Initializes the <see cref="TextStylePreview"/> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static TextStylePreview()
		{
			// Initialize properties
			HighlightingStyleProperty = System.Windows.DependencyProperty.Register("HighlightingStyle", typeof(QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle), typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.AffectsRender, new System.Windows.PropertyChangedCallback(OnHighlightingStyleChanged)));
			HighlightingStyleRegistryProperty = System.Windows.DependencyProperty.Register("HighlightingStyleRegistry", typeof(QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry), typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.AffectsRender, new System.Windows.PropertyChangedCallback(OnHighlightingStyleRegistryChanged)));

			// Override metadata

			// Override the Background dependency property's default value, but also coerce
			System.Windows.Controls.Control.BackgroundProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(System.Windows.SystemColors.WindowBrush, null, new System.Windows.CoerceValueCallback(OnCoerceBackgroundStyle)));

			// Override the Foreground
			System.Windows.Controls.Control.ForegroundProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(System.Windows.SystemColors.WindowTextBrush));

			// Initialize the FontFamily
			System.Windows.Controls.Control.FontFamilyProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(new System.Windows.Media.FontFamily(SyntaxEditor.GetDefaultFontFamilyName())));

			// Initialize the control's FontSize
			System.Windows.Controls.Control.FontSizeProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(12.0));

			// Make this control not tabbable
			System.Windows.Controls.Control.IsTabStopProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(false));

			// Override the default style property
			System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(typeof(TextStylePreview)));

			// Make this control not focusable
			System.Windows.UIElement.FocusableProperty.OverrideMetadata(typeof(TextStylePreview), new System.Windows.FrameworkPropertyMetadata(false));

		}

		/// <summary>
		/// Monitors for property changes on highlighting styles so the preview can update.
		/// </summary>
		/// <param name="oldHighlightingStyle">The old <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle"/>.</param>
		/// <param name="newHighlightingStyle">The new <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle"/>.</param>
		private void AttachHighlightingStylePropertyChanged(QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle oldHighlightingStyle, QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle newHighlightingStyle)
		{
			if (oldHighlightingStyle != null)
				oldHighlightingStyle.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnHighlightingStylePropertyChanged);
			if (newHighlightingStyle != null)
				newHighlightingStyle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnHighlightingStylePropertyChanged);

		}

		/// <summary>
		/// Coerces the <see cref="System.Windows.Controls.Control.Background"/> property.
		/// </summary>
		/// <param name="d">The <see cref="System.Windows.DependencyObject"/> whose value is coerced.</param>
		/// <param name="baseValue">The value to coerce.</param>
		/// <returns>The coerced value.</returns>
		private static object OnCoerceBackgroundStyle(System.Windows.DependencyObject d, object baseValue)
		{
			TextStylePreview control = (TextStylePreview)d;
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry highlightingStyleRegistry = control.HighlightingStyleRegistryResolved;
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle defaultStyle = highlightingStyleRegistry[DisplayItemClassificationTypes.PlainText];

			if ((control.HighlightingStyle != null) && (control.HighlightingStyle.IsBackgroundEditable))
			{
				if (control.HighlightingStyle.Background != null)
					return control.HighlightingStyle.Background;

				// Use margin backgrounds for the margin styles
				if (highlightingStyleRegistry[DisplayItemClassificationTypes.LineNumbers] == control.HighlightingStyle)
				{
					System.Windows.Media.Brush brush = control.TryFindResource(QuaneniaSoftware.Windows.Controls.SyntaxEditor.Themes.SyntaxEditorCommonDictionary.LineNumberMarginBackgroundBrushKey) as System.Windows.Media.Brush;
					return brush ?? System.Windows.SystemColors.ControlBrush;
				}
				if (highlightingStyleRegistry[DisplayItemClassificationTypes.IndicatorMargin] == control.HighlightingStyle)
				{
					System.Windows.Media.Brush brush = control.TryFindResource(QuaneniaSoftware.Windows.Controls.SyntaxEditor.Themes.SyntaxEditorCommonDictionary.IndicatorMarginBackgroundBrushKey) as System.Windows.Media.Brush;
					return brush ?? System.Windows.SystemColors.ControlBrush;
				}
			}

			if ((defaultStyle != null) && (defaultStyle.Background != null))
				return defaultStyle.Background;

			return baseValue;
		}

		/// <summary>
		/// Called when a property on a monitored highlighting style changes.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
		private void OnHighlightingStylePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.UpdateUI();
		}

		/// <summary>
		/// Called when the <see cref="HighlightingStyleProperty"/> changes.
		/// </summary>
		/// <param name="d">The <see cref="System.Windows.DependencyObject"/> on which the property has changed.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnHighlightingStyleChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{

			// Update the control
			TextStylePreview control = (TextStylePreview)d;
			control.UpdateUI();
			control.AttachHighlightingStylePropertyChanged(e.OldValue as QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle, e.NewValue as QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle);

		}

		/// <summary>
		/// Called when the <see cref="HighlightingStyleRegistryProperty"/> changes.
		/// </summary>
		/// <param name="d">The <see cref="System.Windows.DependencyObject"/> on which the property has changed.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnHighlightingStyleRegistryChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{

			// Update the control
			TextStylePreview control = (TextStylePreview)d;
			control.UpdateUI();

			// Get the previously monitored default style
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle oldStyle = null;
			if ((control.highlightingStyleReference != null) && control.highlightingStyleReference.IsAlive)
				oldStyle = control.highlightingStyleReference.Target as QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle;

			// Create a weak reference to the new default style
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry newValue = e.NewValue as QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry;
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle newStyle = null;
			if (newValue != null)
				newStyle = newValue[DisplayItemClassificationTypes.PlainText];
			control.highlightingStyleReference = (newStyle != null) ? new System.WeakReference(newStyle) : null;
			control.AttachHighlightingStylePropertyChanged(oldStyle, newStyle);

		}

		/// <summary>
		/// Updates the UI.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void UpdateUI()
		{

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry highlightingStyleRegistry = this.HighlightingStyleRegistryResolved;
			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle defaultStyle = highlightingStyleRegistry[DisplayItemClassificationTypes.PlainText];

			// Coerce background
			this.CoerceValue(BackgroundProperty);

			System.Windows.Controls.TextBlock textBlock = this.GetTemplateChild(PART_TextBlock) as System.Windows.Controls.TextBlock;
			if (textBlock == null)
				return;

			QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle highlightingStyle = this.HighlightingStyle;

			// Set the foreground
			System.Windows.Media.Brush brushValue = this.Foreground;
			if ((highlightingStyle != null) && (!highlightingStyle.IsForegroundEditable))
				brushValue = System.Windows.SystemColors.GrayTextBrush;
			else if ((highlightingStyle != null) && (highlightingStyle.Foreground != null))
				brushValue = highlightingStyle.Foreground;
			else if ((defaultStyle != null) && (defaultStyle.Foreground != null))
				brushValue = defaultStyle.Foreground;
			textBlock.Foreground = brushValue;

			// Get the font family name
			string fontFamilyNameValue = null;
			if ((highlightingStyle != null) && (highlightingStyle.FontFamilyName != null))
				fontFamilyNameValue = highlightingStyle.FontFamilyName;
			else if ((defaultStyle != null) && (defaultStyle.FontFamilyName != null))
				fontFamilyNameValue = defaultStyle.FontFamilyName;

			// Find the font
			System.Windows.Media.FontFamily fontFamilyValue = this.FontFamily;
			if (fontFamilyNameValue != null)
			{
				foreach (System.Windows.Media.FontFamily font in System.Windows.Media.Fonts.SystemFontFamilies)
				{
					if (string.CompareOrdinal(font.Source, fontFamilyNameValue) == 0)
					{
						fontFamilyValue = font;
						break;
					}
				}
			}
			textBlock.FontFamily = fontFamilyValue;

			// Set the font size
			double fontSizeValue = this.FontSize;
			if ((highlightingStyle != null) && (highlightingStyle.FontSize > 0))
				fontSizeValue = highlightingStyle.FontSize;
			else if ((defaultStyle != null) && (defaultStyle.FontSize > 0))
				fontSizeValue = defaultStyle.FontSize;
			textBlock.FontSize = fontSizeValue * 96 / 72;

			// Set the font weight
			bool booleanValue = false;
			if ((highlightingStyle != null) && (highlightingStyle.IsBoldEditable) && (highlightingStyle.Bold.HasValue))
				booleanValue = highlightingStyle.Bold.Value;
			else if ((defaultStyle != null) && (defaultStyle.Bold.HasValue))
				booleanValue = defaultStyle.Bold.Value;
			if (booleanValue)
				textBlock.FontWeight = System.Windows.FontWeights.Bold;
			else
				textBlock.FontWeight = System.Windows.FontWeights.Normal;

			// Set the font style
			bool italicBooleanValue = false;
			if ((highlightingStyle != null) && (highlightingStyle.IsItalicEditable) && (highlightingStyle.Italic.HasValue))
				italicBooleanValue = highlightingStyle.Italic.Value;
			else if ((defaultStyle != null) && (defaultStyle.Italic.HasValue))
				italicBooleanValue = defaultStyle.Italic.Value;
			if (italicBooleanValue)
				textBlock.FontStyle = System.Windows.FontStyles.Italic;
			else
				textBlock.FontStyle = System.Windows.FontStyles.Normal;

			// Set the text decorations
			System.Windows.TextDecorationCollection textDecorationsValue = new System.Windows.TextDecorationCollection();
			if (highlightingStyle != null)
				textDecorationsValue = QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation.HighlightingStyle.GetInstanceTextDecorationsValue(highlightingStyle);
			textBlock.TextDecorations.Clear();
			if (textDecorationsValue != null)
			{
				foreach (System.Windows.TextDecoration textDecoration in textDecorationsValue)
					textBlock.TextDecorations.Add(textDecoration);
			}

		}

		/// <summary>
		/// Gets or sets the <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle"/> to edit.
		/// </summary>
		/// <value>The <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle"/> to edit.</value>
		public QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle HighlightingStyle
		{
			get { return (QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyle)this.GetValue(HighlightingStyleProperty); }
			set { this.SetValue(HighlightingStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry"/>
		/// </summary>
		/// <value>The <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry"/>.</value>
		public QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry HighlightingStyleRegistry
		{
			get { return (QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry)this.GetValue(HighlightingStyleRegistryProperty); }
			set { this.SetValue(HighlightingStyleRegistryProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry"/> to use for resolution.
		/// </summary>
		/// <value>The <see cref="QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry"/> to use for resolution.</value>
		private QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.IHighlightingStyleRegistry HighlightingStyleRegistryResolved { get { return this.HighlightingStyleRegistry ?? QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting.AmbientHighlightingStyleRegistry.Instance; } }

		/// <summary>
		/// Called when the template's tree has been generated.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.UpdateUI();
		}

	}

	#endregion // TextStylePreview

}
