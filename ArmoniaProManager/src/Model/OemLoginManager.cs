using System;
using System.ComponentModel.Composition;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;

namespace ArmoniaProManager.Model
{
    /// <summary>
    /// Stand-in for the OEM cloud session (a sign-in service, which this program does not reach): no user
    /// is signed in, so no workspace is selected and the vendor data that belongs to one is not loaded
    /// (DalroVio.ArmoniaProMan.Common's settings manager then works without a workspace).
    /// </summary>
    [Export(typeof(IOemLoginManager))]
    public class OemLoginManager : IOemLoginManager
    {
        /// <summary>
        /// Null: no workspace is selected without a signed-in user
        /// </summary>
        public BusinessCompanyUserRole CurrentWorkspace { get; private set; }

        /// <summary>
        /// Never raised here: no workspace is selected
        /// </summary>
#pragma warning disable CS0067
        public event EventHandler<BusinessCompanyUserRole> WorkspaceChanged;
#pragma warning restore CS0067
    }
}
