/*
 * Static helpers that connect views to view models: creating them, showing a form for a view model
 * by naming convention, and wiring data bindings and async click handlers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.UI.Mvvm
{
  internal static class MvvmUtils
  {
    public static DialogResult ShowDialog(object viewModel)
    {
      if (viewModel == null)
        throw new ArgumentNullException(nameof(viewModel));
      // Every occurrence is replaced, so a type named A.X.XViewModel becomes A.X.XView. That form
      // needs an instance constructor, public or not, that takes the view model. Type.GetType with
      // a plain full name searches the calling assembly and mscorlib.
      var fullName = viewModel.GetType().FullName.Replace("ViewModel", "View");
      var type = Type.GetType(fullName);
      var bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
      var args = new[] { viewModel };
      var form = (Form)Activator.CreateInstance(type, bindingFlags, null, args, CultureInfo.CurrentUICulture);
      try
      {
        return form.ShowDialog();
      }
      finally
      {
        // The form is disposed once the dialog ends, whether ShowDialog returns or throws.
        form.Dispose();
      }
    }

    public static TViewModel CreateViewModel<TViewModel>() where TViewModel : new()
    {
      var result = new TViewModel();
      if (result is ISupportInitialize init)
      {
        // Calling BeginInit and then EndInit right away lets a view model that implements
        // ISupportInitialize run its end-of-initialization logic on creation.
        init.BeginInit();
        init.EndInit();
      }
      return result;
    }

    /// <summary>
    /// Adds a binding that is also read again on the source's PropertyChanged for its member:
    /// Mono's bindings follow only "MemberChanged" events. Unhooked when the control is disposed.
    /// </summary>
    public static void Bind(Control control, string propertyName, INotifyPropertyChanged dataSource, string dataMember)
    {
      var binding = control.DataBindings.Add(propertyName, dataSource, dataMember);
      PropertyChangedEventHandler handler = (s, e) =>
      {
        if (e.PropertyName == dataMember)
          binding.ReadValue();
      };
      dataSource.PropertyChanged += handler;
      control.Disposed += (s, e) => dataSource.PropertyChanged -= handler;
    }

    /// <summary>
    /// The handler is an async void lambda, so the click event returns at the first await.
    /// </summary>
    public static void BindClick(ToolStripItem source, Func<Task> action)
      => source.Click += async (s, e) => await action();

    public static void BindClick(ToolStripButton source, Func<Task> action)
      => source.Click += async (s, e) => await action();

    public static void BindClick(Button source, Func<Task> action)
      => source.Click += async (s, e) => await action();
  }
}
