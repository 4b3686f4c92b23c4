using JalvoNix.Desktop.LicenseManager.Helpers;
using JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList;
using JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation;
using JalvoNix.Desktop.LicenseManager.Wibu;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace JalvoNix.Desktop.LicenseManager.UI.ActivatingLicense
{
    /// <summary>
    /// View model for the activation dialog; Initialize must run before any property that touches
    /// AvailableLicenses or Container is read.
    /// </summary>
    internal class ActivateLicenseViewModel : BindingBase, IDataErrorInfo, IDisposable, ISupportInitialize
    {
        private string _ticket;

        public ActivateLicenseViewModel() { }

        // Children.

        internal LicenseCheckedListViewModel AvailableLicenses { get; private set; }

        internal SelectContainerForActivationViewModel Container { get; private set; }

        /// <summary>
        /// Subscribes to child and progress events, so Dispose must be called to detach from the
        /// static ProgressForm event.
        /// </summary>
        public void Initialize(LicenseCheckedListViewModel availableLicenses,
                               SelectContainerForActivationViewModel container)
        {
            AvailableLicenses = availableLicenses;
            Container = container;

            SubscribeEvents();

            UpdateButtons();
        }

        // Get information.

        private async Task RefreshTicketInfoAsync()
        {
            UpdateButtons();

            string serverUrl = Program.Services.Options.LicenseCentralServerAddress;

            // The gateway call blocks, so it runs on a worker thread; UpdateUI then continues on
            // the captured context.
            TicketInformation ticketInformation = await Task.Run(() => WibuHelper.GetTicketInformation(Ticket, serverUrl));

            UpdateUI(ticketInformation);
        }

        /// <summary>
        /// Synchronized locks on this instance so overlapping refreshes cannot interleave their
        /// list and container updates.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdateUI(TicketInformation ticketInformation)
        {
            BeginUpdate();

            try
            {
                // Only licenses whose JSON marks them for activation are offered; an empty result
                // leaves the list empty and CanActivate false.
                var licenses = ticketInformation.TicketLicenses.Where(lic => lic.JsonLicense.ActionActivate).ToList();
                AvailableLicenses.Update(licenses);

                // Check the availability of ticket license in container.

                UpdateContainer();
            }
            finally
            {
                // EndUpdate, the notification and the button refresh run in finally so a failed
                // update never leaves the view suspended.
                EndUpdate();
                OnPropertyChanged(nameof(TicketInformation));
                UpdateButtons();
            }
        }

        /// <summary>
        /// The container list is filtered by the currently checked licenses, so it must be
        /// refreshed whenever checks change.
        /// </summary>
        private void UpdateContainer()
        {
            Container.Update(AvailableLicenses.GetCheckedItems());
        }

        private void UpdateButtons()
        {
            OnPropertyChanged(nameof(CanActivate));
            OnPropertyChanged(nameof(CanEditTicket));
            OnPropertyChanged(nameof(CanGetTicketInformation));
        }

        /// <summary>
        /// Validation failures skip the server call entirely and return an already completed task.
        /// </summary>
        public Task RefreshTicketInfoOrShowErrorAsync()
        {
            if (!IsValid())
                return Task.CompletedTask;

            return UIHelper.InvokeOrShowErrorAsync(RefreshTicketInfoAsync, Captions.UpdatingTicketInformation);
        }

        // Events.

        private void UnsubscribeEvents()
        {
            AvailableLicenses.ItemsChanged -= Licenses_ItemsChanged;
            ProgressForm.IsProgressShownChanged -= ProgressForm_IsProgressShownChanged;
        }

        private void SubscribeEvents()
        {
            AvailableLicenses.ItemsChanged += Licenses_ItemsChanged;
            ProgressForm.IsProgressShownChanged += ProgressForm_IsProgressShownChanged;
        }

        /// <summary>
        /// Checking or unchecking a license changes which containers qualify and whether activation
        /// is possible.
        /// </summary>
        private void Licenses_ItemsChanged(object sender, EventArgs e)
        {
            UpdateContainer();
            UpdateButtons();
        }

        /// <summary>
        /// IsWorking mirrors the progress form, so every Can* property must be re-raised when it
        /// toggles.
        /// </summary>
        private void ProgressForm_IsProgressShownChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        // IDataErrorInfo.

        [Required]
        [StringLength(30)]
        [RegularExpression(@"\S{5}-\S{5}-\S{5}-\S{5}-\S{5}", ErrorMessageResourceName = nameof(Sentences.TicketShoulbBeInFormat), ErrorMessageResourceType = typeof(Sentences))]
        public string Ticket
        {
            get => _ticket;
            // Setting the ticket re-evaluates CanGetTicketInformation, which depends on it being
            // non-empty.
            set
            {
                _ticket = value;
                UpdateButtons();
            }
        }

        public string this[string columnName] => Validate(columnName);

        public string Error { get; }

        // IDisposable

        public void Dispose()
        {
            UnsubscribeEvents();
        }

        // ISupportInitialize

        public void BeginInit()
        {
            // Prefills the ticket from the clipboard; this runs on the UI thread as
            // GetTicketFromClipboard requires, and leaves null when no ticket is found.
            Ticket = TicketHelper.GetTicketFromClipboard();
        }

        public void EndInit() { }

        // Public properties.

        public bool CanActivate =>
               !IsWorking
            && AvailableLicenses.GetCheckedItems().Count > 0
            && Container.CurrentItem != null;

        public bool CanEditTicket => !IsWorking;

        public bool CanGetTicketInformation => !IsWorking && !string.IsNullOrEmpty(Ticket);

        public bool IsWorking => ProgressForm.IsProgressShown;
    }
}
