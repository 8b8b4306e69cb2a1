/*
 * Reports whether the logged-in user is the sole Owner among a project's collaborators. The user's
 * id is fetched on every conversion from the ILoginManager resolved through Caliburn.Micro's IoC.
 * It is parsed as a Guid and compared against the collaborators that hold the Owner role.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.WebSDK.CloudProjects.Enums;
using DalroVio.WebSDK.OAuth.Interfaces;

namespace Armonia.UI.Views.Converters
{
    public class CollaboratorsToImTheLastOwnerConverter : IValueConverter
    {
        #region Singleton
        
        public static CollaboratorsToImTheLastOwnerConverter Default => Instancer._Instance;

        static class Instancer
        {
            internal static readonly CollaboratorsToImTheLastOwnerConverter _Instance = new CollaboratorsToImTheLastOwnerConverter();
        }

        #endregion
        #region Constructors

        CollaboratorsToImTheLastOwnerConverter()
        {
        }

        #endregion
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a concrete List<Collaborator> is accepted; any other collection type leaves the
            // target unchanged.
            if (!(value is List<Collaborator> list))
                return System.Windows.Data.Binding.DoNothing;

            var loggedUserId = Caliburn.Micro.IoC.Get<ILoginManager>().LoggedUserInfo?.Id;
            // No logged-in user, or an id that is not a valid Guid, gives false rather than
            // DoNothing.
            if (!Guid.TryParse(loggedUserId, out var userId))
                return false;

            var owners = list.Where(x => x.Role == SharedRole.Owner).ToList();

            //True only if I'm the last owner
            return (owners.Any(x => x.UserId == userId) && owners.Count == 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion
    }
}
