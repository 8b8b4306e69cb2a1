/*
 * Decides whether the logged-in user may manage a given collaborator. The role decision is
 * delegated to SharedRoleToManageableMultiConverter.Default, which receives the two roles. The
 * result is then combined with an identity check, so users never qualify as manageable by
 * themselves. A malformed binding (wrong value count) yields Binding.DoNothing, while values of
 * the wrong type yield false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// This converter accepts four inputs:
    /// 0 - ProjectShare.UserId (User id of the collaborator)
    /// 1 - LoginManager.LoggedUserInfo.Id (user id of the user logged in)
    /// 2 - ProjectShare.Role (role of the collaborator)
    /// 3 - ProjectShare.MyRole (role of the current user)
    /// </summary>
    public class CheckIfCollaboratorIsManageableByCurrentUserMultiConverter : IMultiValueConverter
    {
        #region Public properties

        public static CheckIfCollaboratorIsManageableByCurrentUserMultiConverter Default => Instancer._Instance;

        #endregion
        #region Constructors

        CheckIfCollaboratorIsManageableByCurrentUserMultiConverter()
        {
        }

        #endregion
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array or any count other than four leaves the target untouched. This differs
            // from mistyped values, which produce an explicit false further down.
            if (values == null || values.Length != 4)
                return System.Windows.Data.Binding.DoNothing;

            Guid collaboratorId, loggedUserGuid;
            DalroVio.WebSDK.CloudProjects.Enums.SharedRole collaboratorRole, myRole;
            bool canCollaboratorBeHandledByMe;
            if (values[0] is Guid c &&
                values[1] is Guid l &&
                values[2] is DalroVio.WebSDK.CloudProjects.Enums.SharedRole cr &&
                values[3] is DalroVio.WebSDK.CloudProjects.Enums.SharedRole mr)
            {
                collaboratorId = c;
                loggedUserGuid = l;
                collaboratorRole = cr;
                myRole = mr;
            }
            else
                return false;

            // Only the two roles are forwarded, together with the same targetType, parameter and
            // culture. Any non-boolean result, such as Binding.DoNothing, is treated as not
            // manageable.
            if (SharedRoleToManageableMultiConverter.Default.Convert(new object[] { collaboratorRole, myRole }, targetType, parameter, culture) is bool manageable)
                canCollaboratorBeHandledByMe = manageable;
            else
                return false;

            // Even when the role check passes, the answer is false if the collaborator's Guid
            // equals the logged-in user's Guid.
            return loggedUserGuid != collaboratorId && canCollaboratorBeHandledByMe;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly CheckIfCollaboratorIsManageableByCurrentUserMultiConverter _Instance = new CheckIfCollaboratorIsManageableByCurrentUserMultiConverter();
        }

        #endregion
    }
}
