using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using JalvoNix.Charting.ChartControlContracts;
using JalvoNix.Charting.Contracts;
using WinForms = System.Windows.Forms;

namespace JalvoNix.Charting.ChartControl
{
    /// <summary>
    /// The options dialog: a WPF view shown in a Windows Forms form. Chart type, colours, legend
    /// and copy to clipboard go out through the notifier as soon as the user picks them.
    /// </summary>
    public class ChartOptionsView : UserControl, IChartOptionsView
    {
        private readonly StackPanel _panel = new StackPanel { Margin = new Thickness(10) };

        public ChartOptionsView()
        {
            // The panel sits in a ScrollViewer so a long colour list scrolls instead of being
            // clipped.
            Content = new ScrollViewer { Content = _panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        public IChartOptionsViewModel ViewModel { get; set; }

        private IChartOptionsChangedNotifier Notifier
        {
            get { return ViewModel.ChartOptionsChangedNotifier; }
        }

        public void InitializeBrowserControl()
        {
            // The page opened here is closed in ShowOptionsDialog once the form has closed.
            ViewModel.BrowserAddress = BrowserEngine.OpenPage("options");
        }

        public void InitializeFromChartData(string[] colorScheme, string othersColor, bool legendVisible, string[] standardColorScheme,
                                            string standardOthersColor, IList<ChartType> allowedChartTypes)
        {
            // The arrays are copied, so colour edits change these lists and not the caller's
            // arrays.
            ViewModel.ColorScheme = new List<string>(colorScheme);
            ViewModel.OthersColor = othersColor;
            ViewModel.LegendVisible = legendVisible;
            ViewModel.StandardColors = new List<string>(standardColorScheme);
            ViewModel.StandardOthersColor = standardOthersColor;
            ViewModel.AllowedChartTypes = allowedChartTypes;
            // Build reads the view model, so it has to run after the assignments above.
            Build();
        }

        public void ShowOptionsDialog(WinForms.IWin32Window win32Window)
        {
            // Form is set only while the dialog is shown. The Close button and the colour and
            // confirm dialogs use it as owner.
            using (var form = new WinForms.Form())
            {
                form.Text = ViewModel.WindowTitle;
                form.Width = 420;
                form.Height = 560;
                form.StartPosition = WinForms.FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                // The WPF view is hosted in the Windows Forms form through an ElementHost.
                form.Controls.Add(new ElementHost { Dock = WinForms.DockStyle.Fill, Child = this });
                form.HelpRequested += (s, e) => ShowHelp(form);
                ViewModel.Form = form;
                form.ShowDialog(win32Window);
                ViewModel.Form = null;
            }
            // This runs after the form is disposed, whether or not the user changed anything.
            BrowserEngine.ClosePage(ViewModel.BrowserAddress);
            ViewModel.BrowserAddress = null;
        }

        private void ShowHelp(WinForms.Form form)
        {
            var help = ViewModel.OnlineHelpInfo;
            // Without a help file path, F1 does nothing.
            if (help != null && !string.IsNullOrEmpty(help.HelpFilePath))
            {
                WinForms.Help.ShowHelp(form, help.HelpFilePath, WinForms.HelpNavigator.KeywordIndex, help.Keyword);
            }
        }

        private string Text(string name)
        {
            return ChartTexts.Get(name, ViewModel.CultureInfo);
        }

        private void AddHeader(string text, double size)
        {
            _panel.Children.Add(new TextBlock { Text = text, FontSize = size, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 8, 0, 4) });
        }

        private Button AddButton(Panel panel, string text, Action click)
        {
            var button = new Button { Content = text, Margin = new Thickness(2), Padding = new Thickness(6, 1, 6, 1), HorizontalAlignment = HorizontalAlignment.Left };
            button.Click += (s, e) => click();
            panel.Children.Add(button);
            return button;
        }

        private void Build()
        {
            // The panel is cleared first, so rebuilding after a restore does not duplicate rows.
            _panel.Children.Clear();
            AddHeader(Text("MainTopicSettings"), 15);

            AddHeader(Text("SubTopicChartType"), 12);
            var chartTypes = new WrapPanel();
            foreach (var chartType in ViewModel.AllowedChartTypes)
            {
                var name = chartType.ToString();
                AddButton(chartTypes, name, () => Notifier.RaiseChartTypeChanged(name));
            }
            _panel.Children.Add(chartTypes);

            AddHeader(Text("SubTopicColors"), 12);
            for (var i = 0; i < ViewModel.ColorScheme.Count; i++)
            {
                // Row labels start at 1, so row "1" edits ColorScheme[0].
                AddColorRow((i + 1).ToString(), i);
            }
            AddHeader(Text("SpecialSegments"), 11);
            // Index -1 makes this row edit the others colour.
            AddColorRow(Text("OtherValues"), -1);

            var colorButtons = new WrapPanel();
            var setAsStandard = AddButton(colorButtons, Text("SetAsStandard"), SetAsStandard);
            setAsStandard.Visibility = ViewModel.IsButtonSetStandardColorsHidden ? Visibility.Collapsed : Visibility.Visible;
            AddButton(colorButtons, Text("RestoreStandardColors"), RestoreStandardColors);
            _panel.Children.Add(colorButtons);

            AddHeader(Text("SubTopicLegend"), 12);
            var legend = new CheckBox { Content = Text("ShowLegend"), IsChecked = ViewModel.LegendVisible };
            legend.Click += (s, e) =>
            {
                // IsChecked is nullable; only true counts as visible.
                ViewModel.LegendVisible = legend.IsChecked == true;
                Notifier.RaiseLegendVisibleChanged(ViewModel.LegendVisible);
            };
            _panel.Children.Add(legend);

            AddHeader(Text("MainTopicFunctions"), 15);
            AddButton(_panel, Text("CopyToClipboard"), Notifier.RaiseCopyToClipboardInvoked);

            // This works only while the form is shown, because Form is null before and after.
            var close = AddButton(_panel, ViewModel.CloseButtonText, () => ViewModel.Form.Close());
            close.HorizontalAlignment = HorizontalAlignment.Right;
            close.Margin = new Thickness(2, 12, 2, 2);
        }

        /// <summary>
        /// Index -1 is the others colour.
        /// </summary>
        private string GetColor(int index)
        {
            return index < 0 ? ViewModel.OthersColor : ViewModel.ColorScheme[index];
        }

        private void SetColor(int index, string color)
        {
            // The model is updated first, and then the same index is sent out, with -1 for the
            // others colour.
            if (index < 0)
                ViewModel.OthersColor = color;
            else
                ViewModel.ColorScheme[index] = color;
            Notifier.RaiseColorChanged(index, color);
        }

        private void AddColorRow(string label, int index)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 1, 0, 1) };
            row.Children.Add(new TextBlock { Text = label, Width = 60, VerticalAlignment = VerticalAlignment.Center });
            var swatch = new Border { Width = 40, Height = 16, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Background = ChartControlView.ToBrush(GetColor(index)) };
            row.Children.Add(swatch);
            AddButton(row, Text("Choose"), () =>
            {
                var color = ChooseColor(GetColor(index));
                // Null means the user cancelled, so neither the model nor the swatch changes.
                if (color != null)
                {
                    SetColor(index, color);
                    swatch.Background = ChartControlView.ToBrush(color);
                }
            });
            _panel.Children.Add(row);
        }

        private string ChooseColor(string current)
        {
            using (var dialog = new WinForms.ColorDialog { FullOpen = true })
            {
                // If the current colour can't be parsed, the dialog keeps its own default colour.
                try
                {
                    dialog.Color = System.Drawing.ColorTranslator.FromHtml(current);
                }
                catch (Exception)
                {
                }
                if (dialog.ShowDialog(ViewModel.Form) != WinForms.DialogResult.OK)
                    return null;
                var c = dialog.Color;
                // Alpha is dropped. For example, R=68, G=114, B=196 gives "#4472C4".
                return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
            }
        }

        private bool Confirm(string text)
        {
            // Only OK confirms; closing the box counts as Cancel.
            return WinForms.MessageBox.Show(ViewModel.Form, text, ViewModel.WindowTitle, WinForms.MessageBoxButtons.OKCancel) == WinForms.DialogResult.OK;
        }

        private void SetAsStandard()
        {
            if (!Confirm(Text("MessageBoxSetAsStandard")))
                return;
            // The standard is a copy, so later edits to the scheme don't move it.
            ViewModel.StandardColors = new List<string>(ViewModel.ColorScheme);
            ViewModel.StandardOthersColor = ViewModel.OthersColor;
            Notifier.RaiseStandardColorSchemeChanged(ViewModel.StandardColors.ToArray(), ViewModel.StandardOthersColor);
        }

        private void RestoreStandardColors()
        {
            if (!Confirm(Text("MessageBoxRestoreColors")))
                return;
            // Only the overlap of the two lists is reset. With 8 scheme colours and 6 standard
            // colours, the last 2 are kept. Each reset raises its own ColorChanged.
            for (var i = 0; i < ViewModel.ColorScheme.Count && i < ViewModel.StandardColors.Count; i++)
            {
                SetColor(i, ViewModel.StandardColors[i]);
            }
            SetColor(-1, ViewModel.StandardOthersColor);
            // SetColor does not repaint the swatches, so the panel is rebuilt to show the restored
            // colours.
            Build();
        }
    }
}
