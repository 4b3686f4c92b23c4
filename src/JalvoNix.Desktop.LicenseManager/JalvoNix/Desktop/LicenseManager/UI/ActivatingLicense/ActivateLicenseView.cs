using System;
using System.ComponentModel;
using System.Windows.Forms;

using JalvoNix.Desktop.LicenseManager.UI.Mvvm;

namespace JalvoNix.Desktop.LicenseManager.UI.ActivatingLicense
{
  /// <summary>
  /// Activation dialog: ticket, its licenses to tick and the target container. Found by MvvmUtils.ShowDialog.
  /// </summary>
  public partial class ActivateLicenseView : MvvmForm
  {
    internal ActivateLicenseView(ActivateLicenseViewModel viewModel)
    {
      ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
      InitializeComponent();
    }

    internal ActivateLicenseViewModel ViewModel { get; }

    protected override void InitializeViewModel()
    {
      // Hands over the view models of the license list and container child controls, so both must
      // exist by the time this runs.
      ViewModel.Initialize(licenseList.ViewModel, containerView.ViewModel);
    }

    protected override void InitializeBindings()
    {
      ticketBox.DataBindings.Add(nameof(ticketBox.Text), ViewModel, nameof(ViewModel.Ticket), false, DataSourceUpdateMode.OnPropertyChanged);
      MvvmUtils.Bind(ticketBox, nameof(ticketBox.Enabled), ViewModel, nameof(ViewModel.CanEditTicket));
      MvvmUtils.Bind(getInformationButton, nameof(getInformationButton.Enabled), ViewModel, nameof(ViewModel.CanGetTicketInformation));
      MvvmUtils.Bind(okButton, nameof(okButton.Enabled), ViewModel, nameof(ViewModel.CanActivate));
      // Shows the ticket's error text once before any property has changed.
      UpdateValidation();
    }

    protected override void SubscribeEvents()
    {
      ViewModel.PropertyChanged += ViewModel_PropertyChanged;
      MvvmUtils.BindClick(getInformationButton, ViewModel.RefreshTicketInfoOrShowErrorAsync);
    }

    protected override void UnsubscribeEvents()
    {
      ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Refreshed on every property change, not only on changes to Ticket.
      UpdateValidation();
    }

    private void UpdateValidation()
    {
      // The view model's validation text for Ticket, trimmed; empty text leaves the label blank.
      validationLabel.Text = ViewModel[nameof(ViewModel.Ticket)].Trim();
    }
  }
}
