/*
 * Base for bindable objects that raise INotifyPropertyChanged and validate themselves through
 * data-annotation attributes on derived classes. BeginUpdate and EndUpdate keep a nesting counter.
 * While the counter is above zero, OnPropertyChanged drops notifications, and nothing is replayed
 * when it returns to zero. Validation checks the whole object, optionally keeps only one member's
 * results, and joins the messages into a newline-separated string where empty means valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace JalvoNix.Desktop.LicenseManager.UI
{
    internal class BindingBase : INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Nesting depth of BeginUpdate calls; two Begin calls need two End calls before
        /// notifications resume.
        /// </summary>
        private int _updateCounter;

        #endregion

        #region Properties

        public bool IsUpdating => _updateCounter > 0;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Synchronized locks on this instance, so concurrent Begin and End calls do not lose
        /// increments.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void BeginUpdate()
        {
            _updateCounter += 1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void EndUpdate()
        {
            _updateCounter -= 1;
            // Clamps at zero so an extra EndUpdate cannot leave the counter negative, which would
            // make a later BeginUpdate leave IsUpdating false.
            if (_updateCounter < 0)
                _updateCounter = 0;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnBeginUpdate()
        {
        }

        protected virtual void OnEndUpdate()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (IsUpdating)
                return;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal bool IsValid()
        {
            return Validate().Length == 0;
        }

        internal bool IsValid(string memberName)
        {
            return Validate(memberName).Length == 0;
        }

        internal string Validate(string memberName)
        {
            return FormatValidationResults(ValidateCore(memberName));
        }

        internal string Validate()
        {
            return FormatValidationResults(ValidateCore());
        }

        private List<ValidationResult> ValidateCore()
        {            
            var context = new ValidationContext(this);
            var results = new List<ValidationResult>();
            // The final true checks all validation attributes, not only Required. The returned
            // bool is ignored because an empty result list carries the same outcome.
            Validator.TryValidateObject(this, context, results, true);
            return results;
        }

        private List<ValidationResult> ValidateCore(string memberName)
        {
            // Runs the full-object validation and keeps results naming this member; a result with
            // no member names never matches.
            return ValidateCore().Where(e => e.MemberNames.Contains(memberName)).ToList();
        }

        private string FormatValidationResults(IEnumerable<ValidationResult> errors)
        {
            var errorsDescription = new StringBuilder();
            foreach (var e in errors)
            {
                errorsDescription.AppendLine(e.ErrorMessage);
            }
            return errorsDescription.ToString();
        }

        #endregion
    }
}
