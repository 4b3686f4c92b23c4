using System;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions;
using UndoAction = QuaneniaSoftware.Windows.Controls.SyntaxEditor.EditActions.UndoAction;

namespace SyntaxEditorHost
{
    /// <summary>
    /// The host's part: a window with a SyntaxEditor showing a document, and a few buttons that run
    /// edit actions through the editor's active view.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var editor = new SyntaxEditor
            {
                Document = new EditorDocument("using System;\n\nclass Hello {\n\tstatic void Main() {\n\t\tConsole.WriteLine(\"Hello\");\n\t}\n}\n")
            };

            var toolBar = new ToolBar();
            toolBar.Items.Add(ActionButton("Undo", editor, () => new UndoAction()));
            toolBar.Items.Add(ActionButton("Redo", editor, () => new RedoAction()));
            toolBar.Items.Add(ActionButton("Select all", editor, () => new SelectAllAction()));
            toolBar.Items.Add(ActionButton("Uppercase", editor, () => new MakeUppercaseAction()));
            var wordWrap = new Button { Content = "Word wrap", Focusable = false };
            wordWrap.Click += (s, e) => editor.IsWordWrapEnabled = !editor.IsWordWrapEnabled;
            toolBar.Items.Add(wordWrap);
            var print = new Button { Content = "Print", Focusable = false };
            print.Click += (s, e) => editor.Print(true);
            toolBar.Items.Add(print);

            var panel = new DockPanel();
            DockPanel.SetDock(toolBar, Dock.Top);
            panel.Children.Add(toolBar);
            panel.Children.Add(editor);

            var window = new Window { Title = "SyntaxEditor host", Width = 800, Height = 500, Content = panel };
            window.Loaded += (s, e) => editor.ActiveView.Focus();
            new Application().Run(window);
        }

        private static Button ActionButton(string text, SyntaxEditor editor, Func<IEditAction> createAction)
        {
            var button = new Button { Content = text, Focusable = false };
            button.Click += (s, e) => editor.ActiveView.ExecuteEditAction(createAction());
            return button;
        }
    }
}
