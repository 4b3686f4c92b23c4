using QuaneniaSoftware.Text.Searching;
using QuaneniaSoftware.Text.Searching.Implementation;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.Implementation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {
	/// <summary>
	/// Represents a search control.
	/// </summary>
	[System.Windows.TemplatePart(Name = EditorSearchView.TemplateElementFindWhatTextBox, Type = typeof(TextBox))]
	public class EditorSearchView : Control {

		private const string TemplateElementFindWhatTextBox = "PART_FindWhatTextBox";

		private ReadOnlyCollection<ISearchPatternProvider> searchPatternProviders;

		private static RoutedCommand command_findNext;
		private static RoutedCommand command_replaceAll;
		private static RoutedCommand command_replaceNext;
		private static RoutedCommand command_setMode;
		private static RoutedCommand command_toggleOptionsPanelExpansion;

		/// <summary>
		/// Identifies the IsModeToolBarVisible dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.IsModeToolBarVisible" /> dependency property.</returns>
		public static readonly DependencyProperty IsModeToolBarVisibleProperty = DependencyProperty.Register("IsModeToolBarVisible", typeof(bool), typeof(EditorSearchView),
			new FrameworkPropertyMetadata(true)
		);
		/// <summary>
		/// Identifies the IsOptionsPanelExpanded dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.IsOptionsPanelExpanded" /> dependency property.</returns>
		public static readonly DependencyProperty IsOptionsPanelExpandedProperty = DependencyProperty.Register("IsOptionsPanelExpanded", typeof(bool), typeof(EditorSearchView),
			new FrameworkPropertyMetadata(false)
		);
		/// <summary>
		/// Identifies the Mode dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.Mode" /> dependency property.</returns>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(EditorSearchMode), typeof(EditorSearchView),
			new FrameworkPropertyMetadata(EditorSearchMode.Find, OnModePropertyChanged)
		);
		/// <summary>
		/// Identifies the SearchOptions dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.SearchOptions" /> dependency property.</returns>
		public static readonly DependencyProperty SearchOptionsProperty = DependencyProperty.Register("SearchOptions", typeof(IEditorSearchOptions), typeof(EditorSearchView),
			new FrameworkPropertyMetadata(new EditorSearchOptions())
		);
		/// <summary>
		/// Identifies the SearchPatternProviderFactory dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.SearchPatternProviderFactory" /> dependency property.</returns>
		public static readonly DependencyProperty SearchPatternProviderFactoryProperty = DependencyProperty.Register("SearchPatternProviderFactory", typeof(ISearchPatternProviderFactory), typeof(EditorSearchView),
			new FrameworkPropertyMetadata(new DefaultSearchPatternProviderFactory(), OnSearchPatternProviderFactoryPropertyChanged)
		);
		/// <summary>
		/// Identifies the SyntaxEditor dependency property.
		/// </summary>
		/// <returns>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.SyntaxEditor" /> dependency property.</returns>
		public static readonly DependencyProperty SyntaxEditorProperty = DependencyProperty.Register("SyntaxEditor", typeof(SyntaxEditor), typeof(EditorSearchView),
			new FrameworkPropertyMetadata((PropertyChangedCallback)null)
		);
		/// <summary>
		/// Identifies the ModeChanged routed event.
		/// </summary>
		/// <returns>The event identifier for the <see cref="E:QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.EditorSearchView.ModeChanged" /> routed event.</returns>
		public static readonly RoutedEvent ModeChangedEvent = EventManager.RegisterRoutedEvent("ModeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditorSearchView));

		/// <summary>
		/// Occurs when the Mode property is changed.
		/// </summary>
		[Description("Occurs when the Mode property is changed.")]
		public event RoutedEventHandler ModeChanged {
			add { this.AddHandler(EditorSearchView.ModeChangedEvent, value); }
			remove { this.RemoveHandler(EditorSearchView.ModeChangedEvent, value); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorSearchView" /> class.
		/// </summary>
		public EditorSearchView() {
			RebuildSearchPatternProviderList();
		}

		/// <summary>
		/// Provides class constructor logic.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static EditorSearchView() {
			Control.IsTabStopProperty.OverrideMetadata(typeof(EditorSearchView), new FrameworkPropertyMetadata(false));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorSearchView), new FrameworkPropertyMetadata(typeof(EditorSearchView)));
			FocusableProperty.OverrideMetadata(typeof(EditorSearchView), new FrameworkPropertyMetadata(false));

			CommandManager.RegisterClassCommandBinding(
				typeof(EditorSearchView),
				new CommandBinding(FindNextCommand, OnFindNextCommandExecuted, OnFindNextCommandCanExecute)
			);
			CommandManager.RegisterClassCommandBinding(
				typeof(EditorSearchView),
				new CommandBinding(ReplaceAllCommand, OnReplaceAllCommandExecuted, OnReplaceAllCommandCanExecute)
			);
			CommandManager.RegisterClassCommandBinding(
				typeof(EditorSearchView),
				new CommandBinding(ReplaceNextCommand, OnReplaceNextCommandExecuted, OnReplaceNextCommandCanExecute)
			);
			CommandManager.RegisterClassCommandBinding(
				typeof(EditorSearchView),
				new CommandBinding(SetModeCommand, OnSetModeCommandExecuted)
			);
			CommandManager.RegisterClassCommandBinding(
				typeof(EditorSearchView),
				new CommandBinding(ToggleOptionsPanelExpansionCommand, OnToggleOptionsPanelExpansionCommandExecuted)
			);
		}

		/// <summary>
		/// Handles the CanExecute event of the find next command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.Windows.Input.CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		private static void OnFindNextCommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			IEditorSearchOptions searchOptions = searchView.SearchOptions;
			e.CanExecute = (
				(searchView.SyntaxEditor != null) &&
				(searchOptions != null) && (!String.IsNullOrEmpty(searchOptions.FindText))
			);
			e.Handled = true;
		}

		private static void OnFindNextCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			SyntaxEditor editor = searchView.SyntaxEditor;
			if (editor == null) return;
			if (editor.ActiveView == null) return;

			try {
				editor.ActiveView.Searcher.FindNext(searchView.SearchOptions);
			}
			catch (QuaneniaSoftware.Text.RegularExpressions.InvalidRegexPatternException ex) {
				MessageBox.Show(ex.Message);
			}
		}

		private static void OnModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			EditorSearchView searchView = d as EditorSearchView;
			searchView.OnModeChanged((EditorSearchMode)e.OldValue, (EditorSearchMode)e.NewValue);
		}

		/// <summary>
		/// Handles the CanExecute event of the replace all command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.Windows.Input.CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		private static void OnReplaceAllCommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			IEditorSearchOptions searchOptions = searchView.SearchOptions;
			e.CanExecute = (
				(searchView.SyntaxEditor != null) &&
				(searchOptions != null) && (!String.IsNullOrEmpty(searchOptions.FindText))
			);
			e.Handled = true;
		}

		private static void OnReplaceAllCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			SyntaxEditor editor = searchView.SyntaxEditor;
			if (editor == null) return;
			if (editor.ActiveView == null) return;

			try {
				editor.ActiveView.Searcher.ReplaceAll(searchView.SearchOptions);
			}
			catch (QuaneniaSoftware.Text.RegularExpressions.InvalidRegexPatternException ex) {
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Handles the CanExecute event of the replace next command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.Windows.Input.CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
		private static void OnReplaceNextCommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			IEditorSearchOptions searchOptions = searchView.SearchOptions;
			e.CanExecute = (
				(searchView.SyntaxEditor != null) &&
				(searchOptions != null) && (!String.IsNullOrEmpty(searchOptions.FindText))
			);
			e.Handled = true;
		}

		private static void OnReplaceNextCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			SyntaxEditor editor = searchView.SyntaxEditor;
			if (editor == null) return;
			if (editor.ActiveView == null) return;

			try {
				editor.ActiveView.Searcher.ReplaceNext(searchView.SearchOptions);
			}
			catch (QuaneniaSoftware.Text.RegularExpressions.InvalidRegexPatternException ex) {
				MessageBox.Show(ex.Message);
			}
		}

		private static void OnSearchPatternProviderFactoryPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			EditorSearchView searchView = d as EditorSearchView;
			searchView.RebuildSearchPatternProviderList();
		}

		private static void OnSetModeCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			if (!(e.Parameter is EditorSearchMode)) return;
			EditorSearchMode value = (EditorSearchMode)e.Parameter;
			searchView.Mode = value;
		}

		private static void OnToggleOptionsPanelExpansionCommandExecuted(object sender, ExecutedRoutedEventArgs e) {
			EditorSearchView searchView = sender as EditorSearchView;
			searchView.IsOptionsPanelExpanded = !searchView.IsOptionsPanelExpanded;
		}

		private void RebuildSearchPatternProviderList() {
			List<ISearchPatternProvider> searchPatternProviders = new List<ISearchPatternProvider>();

			if (SearchPatternProviderFactory != null) {
				ISearchPatternProviderCollection providers = SearchPatternProviderFactory.CreateProviders();
				if (providers != null) {
					foreach (ISearchPatternProvider provider in providers) 
						searchPatternProviders.Add(provider);
				}
			}

			if (searchPatternProviders.Count == 0) searchPatternProviders.Add(QuaneniaSoftware.Text.Searching.SearchPatternProviders.Normal);

			this.searchPatternProviders = searchPatternProviders.AsReadOnly();
		}

		/// <summary>
		/// Gets the <see cref="RoutedCommand" /> for finding the next occurrence.
		/// </summary>
		public static RoutedCommand FindNextCommand {
			get {
				if (command_findNext == null) command_findNext = new RoutedCommand("FindNextCommand", typeof(EditorSearchView));
				return command_findNext;
			}
		}

		/// <summary>
		/// Focuses on the find what <see cref="TextBox" />.
		/// </summary>
		/// <returns><see langword="true" /> if focus was successfully moved; otherwise, <see langword="false" />.</returns>
		public bool FocusFindWhatTextBox() {
			TextBox findWhatTextBox = base.GetTemplateChild(TemplateElementFindWhatTextBox) as TextBox;
			if (findWhatTextBox != null) {
				findWhatTextBox.SelectAll();
				return findWhatTextBox.Focus();
			}
			return false;
		}

		/// <summary>
		/// Gets or sets whether the mode toolbar is visible.
		/// </summary>
		/// <value>A <see cref="T:System.Boolean" /> that represents whether the mode toolbar is visible.  The default value is <see langword="true" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public bool IsModeToolBarVisible {
			get { return (bool)GetValue(EditorSearchView.IsModeToolBarVisibleProperty); }
			set { SetValue(EditorSearchView.IsModeToolBarVisibleProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the options panel is expanded.
		/// </summary>
		/// <value>A <see cref="T:System.Boolean" /> that represents whether the options panel is expanded.  The default value is <see langword="false" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public bool IsOptionsPanelExpanded {
			get { return (bool)GetValue(EditorSearchView.IsOptionsPanelExpandedProperty); }
			set { SetValue(EditorSearchView.IsOptionsPanelExpandedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		/// <value>An <see cref="EditorSearchMode" /> enumeration value indicating the mode.  The default value is <see cref="EditorSearchMode.Find" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public EditorSearchMode Mode {
			get { return (EditorSearchMode)GetValue(EditorSearchView.ModeProperty); }
			set { SetValue(EditorSearchView.ModeProperty, value); }
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyDown" /> attached event reaches an element in its route that is derived from this class.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs" /> that contains event data.</param>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e == null) throw new ArgumentNullException("e");

			base.OnKeyDown(e);
			if (e.Handled) return;

			if ((e.Key == Key.Return) && (Keyboard.Modifiers == ModifierKeys.None) && (FindNextCommand.CanExecute(null, this)))
				FindNextCommand.Execute(null, this);
		}

		/// <summary>
		/// Called when the <see cref="EditorSearchView.Mode" /> property is changed.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		protected virtual void OnModeChanged(EditorSearchMode oldValue, EditorSearchMode newValue) {
			PropertyChangedRoutedEventArgs<EditorSearchMode> e = new PropertyChangedRoutedEventArgs<EditorSearchMode>(EditorSearchView.ModeChangedEvent, oldValue, newValue);
			e.Source = this;
			RaiseEvent(e);
		}

		/// <summary>
		/// Gets the <see cref="RoutedCommand" /> for replacing all occurrences.
		/// </summary>
		public static RoutedCommand ReplaceAllCommand {
			get {
				if (command_replaceAll == null) command_replaceAll = new RoutedCommand("ReplaceAllCommand", typeof(EditorSearchView));
				return command_replaceAll;
			}
		}

		/// <summary>
		/// Gets the <see cref="RoutedCommand" /> for replacing the next occurrence.
		/// </summary>
		public static RoutedCommand ReplaceNextCommand {
			get {
				if (command_replaceNext == null) command_replaceNext = new RoutedCommand("ReplaceNextCommand", typeof(EditorSearchView));
				return command_replaceNext;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IEditorSearchOptions" /> to use with the search view.
		/// </summary>
		/// <value>An <see cref="IEditorSearchOptions" /> that represents the options to use with the search view.  The default value is an instance of <see cref="EditorSearchOptions" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public IEditorSearchOptions SearchOptions {
			get { return (IEditorSearchOptions)GetValue(EditorSearchView.SearchOptionsProperty); }
			set { SetValue(EditorSearchView.SearchOptionsProperty, value); }
		}

		/// <summary>
		/// Gets the list of <see cref="ISearchPatternProvider" /> objects.
		/// </summary>
		/// <value>The list of <see cref="ISearchPatternProvider" /> objects.</value>
		public ReadOnlyCollection<ISearchPatternProvider> SearchPatternProviders {
			get { return searchPatternProviders; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ISearchPatternProviderFactory" /> to use to create the search modes displayed in the context button.
		/// </summary>
		/// <value>A <see cref="ISearchPatternProviderFactory" /> that represents the search mode factory.  The default value is an instance of <see cref="DefaultSearchPatternProviderFactory" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public ISearchPatternProviderFactory SearchPatternProviderFactory {
			get { return (ISearchPatternProviderFactory)GetValue(EditorSearchView.SearchPatternProviderFactoryProperty); }
			set { SetValue(EditorSearchView.SearchPatternProviderFactoryProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="RoutedCommand" /> for setting the mode.
		/// </summary>
		public static RoutedCommand SetModeCommand {
			get {
				if (command_setMode == null) command_setMode = new RoutedCommand("SetModeCommand", typeof(EditorSearchView));
				return command_setMode;
			}
		}
	
		/// <summary>
		/// Gets or sets the <see cref="SyntaxEditor" /> associated with the search view.
		/// </summary>
		/// <value>A <see cref="SyntaxEditor" /> that represents the editor associated with the search view.  The default value is <see langword="null" />.</value>
		/// <remarks>This is a dependency property.</remarks>
		public SyntaxEditor SyntaxEditor {
			get { return (SyntaxEditor)GetValue(EditorSearchView.SyntaxEditorProperty); }
			set { SetValue(EditorSearchView.SyntaxEditorProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="RoutedCommand" /> for toggling the options panel.
		/// </summary>
		public static RoutedCommand ToggleOptionsPanelExpansionCommand {
			get {
				if (command_toggleOptionsPanelExpansion == null) command_toggleOptionsPanelExpansion = new RoutedCommand("ToggleOptionsPanelExpansionCommand", typeof(EditorSearchView));
				return command_toggleOptionsPanelExpansion;
			}
		}
	}
}
