using JalvoNix.Desktop.LicenseManager.UI;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.Helpers
{
    internal static class UIHelper
    {
        // Show message.

        public static void ShowError(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowError(Exception error)
        {
            MessageBox.Show(error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInformation(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static bool ShowQuestion(string question, MessageBoxButtons buttons = MessageBoxButtons.OKCancel)
        {
            DialogResult result = MessageBox.Show(question, Application.ProductName, buttons, MessageBoxIcon.Question);

            return result == DialogResult.OK || result == DialogResult.Yes;
        }

        /// <summary>
        /// Shows progress while the action runs; any exception is shown to the user and swallowed,
        /// so callers never observe the failure.
        /// </summary>
        public static async Task InvokeOrShowErrorAsync(Func<Task> action, string progressStatus = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            ProgressForm.ShowProgress(progressStatus);

            try
            {
                await action();
                
                // Progress is hidden before the error box appears so the dialog is not covered by
                // the progress form.
                ProgressForm.HideProgress();
            }
            catch(Exception e)
            {
                ProgressForm.HideProgress();
                ShowError(e);
            }
        }
    }
}
