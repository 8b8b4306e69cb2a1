using Caliburn.Micro;
using DalroVio.AccessControl;
using DalroVio.AccessControl.ServerSide.Enums;
using DalroVio.AccessControl.ServerSide.GRPC.Common;
using DalroVio.AccessControl.ServerSide.GRPC.Common.Entities;
using DalroVio.AccessControl.ServerSide.GRPC.V4.GrpcServices;
using DalroVio.Audio.Common.Cultures;
using DalroVio.Cloud.Common.Cultures;
using DalroVio.Cloud.Contracts.Enums;
using DalroVio.Cloud.Contracts.Response;
using DalroVio.Cloud.Interfaces;
using DalroVio.Globalization.Resources;
using DalroVio.MVVM.Windows.Controls;
using Privavel.GrpcProxy.Definitions.PrivavelGrpcServices.Enums;
using System.Net.NetworkInformation;
using static Armonia.UI.AccessManagerLogin.AccessManagerLogin;

namespace Armonia.UI.AccessManagerLogin
{
    /// <summary>
    /// Login box with session state. DoLogin receives the credentials explicitly, separate from the
    /// bindable Username and Password.
    /// </summary>
    public interface IAccessManagerLogin : IAccessManagerLoginBox
    {
        /// <summary>
        /// IsAccessControlEnabled is a separate flag from IsLoggedIn, so a user can be logged out
        /// while access control is off.
        /// </summary>
        bool IsLoggedIn { get; }

        bool IsAccessControlEnabled { get; }

        /// <summary>
        /// Executes login operation
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        void DoLogin(string username, string password);

        /// <summary>
        /// Closes login window
        /// </summary>
        void Exit();
    }
}
