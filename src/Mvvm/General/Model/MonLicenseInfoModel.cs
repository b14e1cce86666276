/*
 * Holds a read-only copy of one license's fields for data binding. The constructor fills every
 * property once through private setters, so the values do not change afterwards.
 */
using System;
using Briretec.Mos.Core.ServerManagement.Runtime;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.General.Model
{
    public class MonLicenseInfoModel : ReactiveObject
    {
        private DateTime _activationDate;
        private string _product;
        private string _activationId;
        private string _deviceId;
        private string _email;
        private string[] _features;
        private string _customer;
        private DateTime _endOfSupport;

        /// <summary>
        /// The license and its ActivationId, DeviceId and Email members are read without null
        /// checks, so a null among them throws NullReferenceException here.
        /// </summary>
        public MonLicenseInfoModel(MonLicenseInfo license)
        {
            Product = license.Product;
            ActivationDate = license.ActivationDate;
            // Only the Id of the activation identifier is kept, just as DeviceId keeps only the
            // Hash and Email keeps only the Address.
            ActivationId = license.ActivationId.Id;
            DeviceId = license.DeviceId.Hash;
            Customer = license.Customer;
            Email = license.Email.Address;
            EndOfSupport = license.EndOfSupport;
            // The array reference is stored as is, so this model and the source license share the
            // same array instance.
            Features = license.Features;
        }

        public string Product
        {
            get => _product;
            private set => this.RaiseAndSetIfChanged(ref _product, value);
        }

        public DateTime ActivationDate
        {
            get => _activationDate;
            private set => this.RaiseAndSetIfChanged(ref _activationDate, value);
        }

        public string ActivationId
        {
            get => _activationId;
            private set => this.RaiseAndSetIfChanged(ref _activationId, value);
        }

        public string DeviceId
        {
            get => _deviceId;
            private set => this.RaiseAndSetIfChanged(ref _deviceId, value);
        }

        public string Customer
        {
            get => _customer;
            private set => this.RaiseAndSetIfChanged(ref _customer, value);
        }

        public string Email
        {
            get => _email;
            private set => this.RaiseAndSetIfChanged(ref _email, value);
        }

        public DateTime EndOfSupport
        {
            get => _endOfSupport;
            private set => this.RaiseAndSetIfChanged(ref _endOfSupport, value);
        }

        public string[] Features
        {
            get => _features;
            private set => this.RaiseAndSetIfChanged(ref _features, value);
        }
    }
}
