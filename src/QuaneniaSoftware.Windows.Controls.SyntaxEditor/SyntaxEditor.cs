using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Printing;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.TextFormatting;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// A code editor control: a document shown in one or more split views.
	/// </summary>
	[TemplatePart(Name = "PART_ViewHost", Type = typeof(EditorViewHost))]
	public class SyntaxEditor : Control {

		public static readonly DependencyProperty ZoomLevelAnimatedProperty = DependencyProperty.Register("ZoomLevelAnimated", typeof(double), typeof(SyntaxEditor), new FrameworkPropertyMetadata(1.0));
		public static readonly DependencyProperty SyntaxEditorScrollBarTrayTemplateProperty = DependencyProperty.Register("SyntaxEditorScrollBarTrayTemplate", typeof(DataTemplate), typeof(SyntaxEditor), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty VisibleWhitespaceForegroundProperty = DependencyProperty.Register("VisibleWhitespaceForeground", typeof(Brush), typeof(SyntaxEditor), new FrameworkPropertyMetadata(Brushes.LightGray, OnRenderingPropertyChanged));
		public static readonly DependencyProperty IsWordWrapEnabledProperty = DependencyProperty.Register("IsWordWrapEnabled", typeof(bool), typeof(SyntaxEditor), new FrameworkPropertyMetadata(false, OnRenderingPropertyChanged));
		public static readonly DependencyProperty HorizontalSplitPercentageProperty = DependencyProperty.Register("HorizontalSplitPercentage", typeof(double), typeof(SyntaxEditor), new FrameworkPropertyMetadata(0.0, OnHorizontalSplitPercentagePropertyChanged));
		public static readonly DependencyProperty VerticalSplitPercentageProperty = DependencyProperty.Register("VerticalSplitPercentage", typeof(double), typeof(SyntaxEditor), new FrameworkPropertyMetadata(0.0, OnVerticalSplitPercentagePropertyChanged));

		public static readonly RoutedEvent ViewOpenedEvent = EventManager.RegisterRoutedEvent("ViewOpened", RoutingStrategy.Bubble, typeof(EventHandler<TextViewEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent ViewClosedEvent = EventManager.RegisterRoutedEvent("ViewClosed", RoutingStrategy.Bubble, typeof(EventHandler<TextViewEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent ViewSplitAddedEvent = EventManager.RegisterRoutedEvent("ViewSplitAdded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SyntaxEditor));
		public static readonly RoutedEvent ViewSplitMovedEvent = EventManager.RegisterRoutedEvent("ViewSplitMoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SyntaxEditor));
		public static readonly RoutedEvent ViewSplitRemovedEvent = EventManager.RegisterRoutedEvent("ViewSplitRemoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SyntaxEditor));
		public static readonly RoutedEvent CutCopyDragEvent = EventManager.RegisterRoutedEvent("CutCopyDrag", RoutingStrategy.Bubble, typeof(EventHandler<CutCopyDragEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent PasteDragDropEvent = EventManager.RegisterRoutedEvent("PasteDragDrop", RoutingStrategy.Bubble, typeof(EventHandler<PasteDragDropEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent DocumentChangedEvent = EventManager.RegisterRoutedEvent("DocumentChanged", RoutingStrategy.Bubble, typeof(EventHandler<EditorDocumentChangedEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent DocumentLanguageChangedEvent = EventManager.RegisterRoutedEvent("DocumentLanguageChanged", RoutingStrategy.Bubble, typeof(EventHandler<EditorDocumentLanguageChangedEventArgs>), typeof(SyntaxEditor));
		public static readonly RoutedEvent ActiveViewChangedEvent = EventManager.RegisterRoutedEvent("ActiveViewChanged", RoutingStrategy.Bubble, typeof(EventHandler<EditorViewChangedEventArgs>), typeof(SyntaxEditor));

		private IEditorDocument document;
		private EditorViewManager viewManager = new EditorViewManager();
		private EditorViewHost viewHost;
		private RenderingCache renderingCache;
		private MacroRecording macroRecording;
		private PrintSettings printSettings = new PrintSettings();
		private List<object> services = new List<object>();
		private EditorKeyBindings keyBindings = new EditorKeyBindings();
		private IHighlightingStyleRegistry highlightingStyleRegistry;
		private int updateSuspendCount;
		private int undoGroupCount;
		private int lockCount;
		private bool canSplitHorizontally = true;
		private bool canSplitVertically = true;
		private bool isOverwriteModeActive;

		static SyntaxEditor() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SyntaxEditor), new FrameworkPropertyMetadata(typeof(SyntaxEditor)));
			// Font, size and foreground changes clear the rendering cache through
			// OnRenderingPropertyChanged.
			FontFamilyProperty.OverrideMetadata(typeof(SyntaxEditor), new FrameworkPropertyMetadata(new FontFamily(GetDefaultFontFamilyName()), OnRenderingPropertyChanged));
			FontSizeProperty.OverrideMetadata(typeof(SyntaxEditor), new FrameworkPropertyMetadata(13.0, OnRenderingPropertyChanged));
			ForegroundProperty.OverrideMetadata(typeof(SyntaxEditor), new FrameworkPropertyMetadata(Brushes.Black, OnRenderingPropertyChanged));
			FocusableProperty.OverrideMetadata(typeof(SyntaxEditor), new FrameworkPropertyMetadata(false));
		}

		public SyntaxEditor() {
			this.macroRecording = new MacroRecording(this);
			this.Document = new EditorDocument();
			this.CanCutCopyDragWithHtml = true;
			this.CanCutCopyDragWithRtf = true;
			this.CanMoveCaretOnMouseRightClick = true;
			this.CanMoveCaretToNextLineAtLineEnd = true;
			this.CanMoveCaretToPreviousLineAtLineStart = true;
			this.CanCutCopyBlankLineWhenNoSelection = true;
			this.CanScrollPastDocumentEnd = true;
			this.ScrollToCaretOnSelectAll = false;
			this.SelectionCollapsesOnCopy = false;
			this.ScrollBarAccelerationInterval = TimeSpan.FromMilliseconds(1000);
			this.ScrollBarAccelerationMaximum = 4;
		}

		#region Events

		/// <summary>
		/// Occurs after the document changes.
		/// </summary>
		public event EventHandler<EditorDocumentChangedEventArgs> DocumentChanged {
			add { this.AddHandler(DocumentChangedEvent, value); }
			remove { this.RemoveHandler(DocumentChangedEvent, value); }
		}

		/// <summary>
		/// Occurs after the document's language changes.
		/// </summary>
		public event EventHandler<EditorDocumentLanguageChangedEventArgs> DocumentLanguageChanged {
			add { this.AddHandler(DocumentLanguageChangedEvent, value); }
			remove { this.RemoveHandler(DocumentLanguageChangedEvent, value); }
		}

		/// <summary>
		/// Occurs after the document's text changes.
		/// </summary>
		public event EventHandler<EditorSnapshotChangedEventArgs> DocumentTextChanged;

		/// <summary>
		/// Occurs after the active view changes.
		/// </summary>
		public event EventHandler<EditorViewChangedEventArgs> ActiveViewChanged {
			add { this.AddHandler(ActiveViewChangedEvent, value); }
			remove { this.RemoveHandler(ActiveViewChangedEvent, value); }
		}

		/// <summary>
		/// Occurs after macro recording starts, stops, pauses or resumes.
		/// </summary>
		public event EventHandler MacroRecordingStateChanged;

		#endregion

		#region Static helpers

		public static Cursor DefaultEditorFormattingViewCursor {
			get { return Cursors.Arrow; }
		}

		public static string GetDefaultFontFamilyName() {
			return "Consolas";
		}

		public static Cursor GetDefaultTextEditorSelectionCursor() {
			return Cursors.Arrow;
		}

		private static void OnRenderingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SyntaxEditor editor = (SyntaxEditor)d;
			// The cache is rebuilt lazily by the RenderingCache getter with the new settings.
			editor.renderingCache = null;
			editor.viewManager.UpdateViews();
		}

		private static void OnHorizontalSplitPercentagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SyntaxEditor editor = (SyntaxEditor)d;
			// The split is updated before the views are.
			editor.viewManager.UpdateHorizontalSplit(editor);
			editor.viewManager.UpdateViews(editor);
		}

		private static void OnVerticalSplitPercentagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SyntaxEditor editor = (SyntaxEditor)d;
			editor.viewManager.UpdateVerticalSplit(editor);
			editor.viewManager.UpdateViews(editor);
		}

		#endregion

		#region Document

		/// <summary>
		/// Gets or sets the document shown by the editor.
		/// </summary>
		public IEditorDocument Document {
			get { return this.document; }
			set {
				// Null is replaced by a new empty document, so Document is never null after
				// construction.
				if (value == null)
					value = new EditorDocument();
				// Assigning the current document does nothing and raises no event.
				if (this.document == value)
					return;
				IEditorDocument oldDocument = this.document;
				if (oldDocument != null) {
					// Handlers leave the old document so its changes no longer reach these views.
					oldDocument.TextChanged -= this.OnDocumentTextChanged;
					oldDocument.LanguageChanged -= this.OnDocumentLanguageChanged;
					// Splits are reset only when a document is replaced, not on the first
					// assignment in the constructor.
					this.HorizontalSplitPercentage = 0;
					this.VerticalSplitPercentage = 0;
				}
				this.document = value;
				this.document.TextChanged += this.OnDocumentTextChanged;
				this.document.LanguageChanged += this.OnDocumentLanguageChanged;

				foreach (EditorView view in this.viewManager.Views) {
					// Each view moves to the new snapshot before it is told the document changed.
					view.ResetSnapshot(value.CurrentSnapshot);
					view.OnDocumentChanged();
				}
				this.viewManager.ClearSplits(this);
				// Raised after the views are updated; the old document is null for the first
				// assignment.
				this.RaiseEvent(new EditorDocumentChangedEventArgs(DocumentChangedEvent, oldDocument, value));
			}
		}

		private void OnDocumentLanguageChanged(object sender, SyntaxLanguageChangedEventArgs e) {
			// The language brings other taggers, so every line is laid out again
			this.viewManager.UpdateViews();
			this.RaiseEvent(new EditorDocumentLanguageChangedEventArgs(DocumentLanguageChangedEvent, e.OldValue, e.NewValue));
		}

		private void OnDocumentTextChanged(object sender, TextSnapshotChangedEventArgs e) {
			// Views are invalidated before DocumentTextChanged handlers run, so handlers see views
			// for the new snapshot.
			this.viewManager.INTERNAL_InvalidateTextSnapshot(e);
			// Copied to a local so the null check and the call use the same delegate.
			EventHandler<EditorSnapshotChangedEventArgs> handler = this.DocumentTextChanged;
			if (handler != null)
				handler(this, new EditorSnapshotChangedEventArgs(e));
		}

		#endregion

		#region Views

		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The host from the previous template is updated with true before it is replaced; a
			// template without the part leaves viewHost null.
			if (this.viewHost != null)
				this.viewHost.UpdateHostedViews(true);
			this.viewHost = this.GetTemplateChild("PART_ViewHost") as EditorViewHost;
			if (this.viewHost != null)
				this.viewHost.UpdateHostedViews(false);
		}

		/// <summary>
		/// Gets the active view.
		/// </summary>
		public IEditorView ActiveView {
			get {
				if (this.viewManager.ActiveView == null)
					this.viewManager.ClearSplits(this);
				return this.viewManager.ActiveView;
			}
		}

		public void ActivateView(IEditorView view) {
			EditorView oldView = this.viewManager.ActiveView;
			EditorView newView = view as EditorView;
			// Views that are not EditorView instances, or are already active, are ignored and
			// raise no event.
			if ((newView == null) || (newView == oldView))
				return;
			this.viewManager.ActiveView = newView;
			this.RaiseEvent(new EditorViewChangedEventArgs(ActiveViewChangedEvent, oldView, newView));
		}

		public IEditorView GetView(EditorViewPlacement placement) {
			return this.viewManager.GetView(placement);
		}

		internal void OnViewsChanged(EditorView newView, EditorView oldView) {
			if (this.viewHost != null)
				this.viewHost.UpdateHostedViews(false);
		}

		public bool CanSplitHorizontally {
			get { return this.canSplitHorizontally; }
			set { this.canSplitHorizontally = value; this.viewManager.UpdateViews(this); }
		}

		public bool CanSplitVertically {
			get { return this.canSplitVertically; }
			set { this.canSplitVertically = value; this.viewManager.UpdateViews(this); }
		}

		public bool HasHorizontalSplit {
			get { return this.HorizontalSplitPercentage != 0; }
			// Turning a split on keeps an existing percentage or uses 0.5; a percentage of 0 means
			// no split.
			set { this.HorizontalSplitPercentage = (value ? (this.HasHorizontalSplit ? this.HorizontalSplitPercentage : 0.5) : 0); }
		}

		public bool HasVerticalSplit {
			get { return this.VerticalSplitPercentage != 0; }
			set { this.VerticalSplitPercentage = (value ? (this.HasVerticalSplit ? this.VerticalSplitPercentage : 0.5) : 0); }
		}

		public double HorizontalSplitPercentage {
			get { return (double)this.GetValue(HorizontalSplitPercentageProperty); }
			set { this.SetValue(HorizontalSplitPercentageProperty, value); }
		}

		public double VerticalSplitPercentage {
			get { return (double)this.GetValue(VerticalSplitPercentageProperty); }
			set { this.SetValue(VerticalSplitPercentageProperty, value); }
		}

		#endregion

		#region Options

		public bool AreLineModificationMarksVisible { get; set; }
		public bool CanCutCopyBlankLineWhenNoSelection { get; set; }
		public bool CanCutCopyDragWithHtml { get; set; }
		public bool CanCutCopyDragWithRtf { get; set; }
		public bool CanMoveCaretOnMouseRightClick { get; set; }
		public bool CanMoveCaretToNextLineAtLineEnd { get; set; }
		public bool CanMoveCaretToPreviousLineAtLineStart { get; set; }
		public bool CanScrollPastDocumentEnd { get; set; }
		public bool IsVirtualSpaceAtLineEndEnabled { get; set; }
		/// <summary>
		/// Gets or sets whether typed text replaces the character after the caret.
		/// </summary>
		public bool IsOverwriteModeActive {
			get { return this.isOverwriteModeActive; }
			set {
				this.isOverwriteModeActive = value;
				// Every view redraws its caret, whose look depends on this mode.
				foreach (EditorView view in this.viewManager.Views)
					view.InvalidateCaret();
			}
		}

		public bool ScrollToCaretOnSelectAll { get; set; }
		public bool SelectionCollapsesOnCopy { get; set; }
		public bool SelectionCollapsesToAnchor { get; set; }
		public SelectionModes AllowedSelectionModes { get; set; } = SelectionModes.All;
		public TimeSpan ScrollBarAccelerationInterval { get; set; }
		public int ScrollBarAccelerationMaximum { get; set; }
		public DataTemplate ScrollBarTrayLeftTemplate { get; set; }
		public DataTemplate ScrollBarTrayRightTemplate { get; set; }
		public PrintSettings PrintSettings {
			get { return this.printSettings; }
			set { this.printSettings = value; }
		}

		public bool IsWordWrapEnabled {
			get { return (bool)this.GetValue(IsWordWrapEnabledProperty); }
			set { this.SetValue(IsWordWrapEnabledProperty, value); }
		}

		public Brush VisibleWhitespaceForeground {
			get { return (Brush)this.GetValue(VisibleWhitespaceForegroundProperty); }
			set { this.SetValue(VisibleWhitespaceForegroundProperty, value); }
		}

		/// <summary>
		/// Prints the document, after a print dialog when <paramref name="showDialog"/> is set.
		/// </summary>
		public void Print(bool showDialog) {
			PrintDialog dialog = new PrintDialog();
			// ShowDialog returns a nullable bool; only true continues.
			if (showDialog && (dialog.ShowDialog() != true))
				return;
			// Pages use the snapshot current now and the dialog's printable area as page size.
			EditorDocumentPaginator paginator = new EditorDocumentPaginator(this, this.document.CurrentSnapshot, new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
			// A null title is replaced with an empty string.
			dialog.PrintDocument(paginator, this.printSettings.DocumentTitle ?? string.Empty);
		}

		public bool IsSelectionModeAllowed(SelectionModes mode) {
			// Every flag of mode must be allowed; None is always allowed.
			return ((this.AllowedSelectionModes & mode) == mode);
		}

		#endregion

		#region Rendering

		internal RenderingCache RenderingCache {
			get {
				if (this.renderingCache == null)
					this.renderingCache = new RenderingCache(this);
				return this.renderingCache;
			}
		}

		/// <summary>
		/// Gets the width of a character of the default font.
		/// </summary>
		public double CharacterWidth {
			get { return this.RenderingCache.DefaultTextRunProperties.CharacterSize.Width; }
		}

		/// <summary>
		/// Gets the width of a space of the default font.
		/// </summary>
		public double SpaceWidth {
			get { return this.RenderingCache.DefaultTextRunProperties.SpaceSize.Width; }
		}

		public IHighlightingStyleRegistry HighlightingStyleRegistry {
			get { return this.highlightingStyleRegistry; }
			// The cache is cleared so styles from the new registry are used.
			set { this.highlightingStyleRegistry = value; this.renderingCache = null; this.viewManager.UpdateViews(); }
		}

		public IHighlightingStyleRegistry HighlightingStyleRegistryResolved {
			// With no registry set, the ambient registry is used.
			get { return this.highlightingStyleRegistry ?? AmbientHighlightingStyleRegistry.Instance; }
		}

		#endregion

		#region Services

		/// <summary>
		/// Gets the services registered on the editor (sinks, IntelliPrompt providers).
		/// </summary>
		public IList<object> Services {
			get { return this.services; }
		}

		/// <summary>
		/// Returns the services of a type, those of the document's language first (also when <paramref name="includeLanguage"/> is
		/// not set, as the request actions pass it when they only count providers), and the editor's key table last (after the
		/// sessions and other sinks that may take a key first).
		/// </summary>
		public IList<T> GetServices<T>(bool includeLanguage) where T : class {
			List<T> result = new List<T>();
			// The language's service comes first.
			if ((this.document != null) && (this.document.Language != null)) {
				T languageService = this.document.Language.GetService<T>();
				if (languageService != null)
					result.Add(languageService);
			}
			foreach (object service in this.services) {
				T typed = service as T;
				// A service registered more than once, or also given by the language, appears
				// once.
				if ((typed != null) && !result.Contains(typed))
					result.Add(typed);
			}
			T keyBindings = this.keyBindings as T;
			if (keyBindings != null)
				result.Add(keyBindings);
			return result;
		}

		public IList<T> GetSinksOfType<T>(bool includeLanguage) where T : class {
			return this.GetServices<T>(includeLanguage);
		}

		public IList<T> GetIntelliPromptProviders<T>(bool includeLanguage) where T : class {
			return this.GetServices<T>(includeLanguage);
		}

		#endregion

		#region Editing

		public MacroRecording MacroRecording {
			get { return this.macroRecording; }
		}

		internal void OnMacroRecordingStateChanged() {
			EventHandler handler = this.MacroRecordingStateChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Starts a group of changes that undo as one.
		/// </summary>
		public void BeginUndoGroup() {
			// Only the outermost call opens a group in the undo history.
			if (this.undoGroupCount++ == 0)
				this.document.UndoHistory.BeginGroup();
		}

		public void EndUndoGroup() {
			// Calls beyond the matching Begin calls are ignored once the count is 0.
			if ((this.undoGroupCount > 0) && (--this.undoGroupCount == 0))
				this.document.UndoHistory.EndGroup();
		}

		public void BeginBatchEdit() {
			// The undo group opens before updates are suspended and closes after they resume, so
			// the two nest.
			this.BeginUndoGroup();
			this.SuspendUpdates();
		}

		public void EndBatchEdit() {
			this.ResumeUpdates();
			this.EndUndoGroup();
		}

		public void BeginUpdate() {
			this.SuspendUpdates();
		}

		public void EndUpdate() {
			this.ResumeUpdates();
		}

		public void SuspendUpdates() {
			this.updateSuspendCount++;
		}

		public void ResumeUpdates() {
			// Views are invalidated once, when the outermost suspension ends; extra calls are
			// ignored.
			if ((this.updateSuspendCount > 0) && (--this.updateSuspendCount == 0))
				this.viewManager.InvalidateViews();
		}

		/// <summary>
		/// Makes the document read-only for the user while a long operation runs.
		/// </summary>
		public void LockControl() {
			// Only the first lock turns hit testing off, and only the last unlock turns it on, so
			// locks may nest.
			if (this.lockCount++ == 0)
				this.IsHitTestVisible = false;
		}

		public void UnlockControl() {
			if ((this.lockCount > 0) && (--this.lockCount == 0))
				this.IsHitTestVisible = true;
		}

		#endregion
	}
}
