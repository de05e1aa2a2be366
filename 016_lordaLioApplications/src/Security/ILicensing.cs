using System;

namespace lordaLio.Applications.Security
{
    public interface ILicensing
    {
        /// <summary>
        /// Returns whether a specific product is licensed for this installation.
        /// </summary>
        /// <param name="product">name of product</param>
        bool IsLicensed(String product);
        /// <summary>
        /// Display the modal dialog used to register the license
        /// </summary>
        void UpdateLicenseModal();
        /// <summary>
        /// Returns the account name the installation is registered under.
        /// </summary>
        String AccountName();
    }
}
