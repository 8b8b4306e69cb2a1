/*
 * Decides whether the current user may change a collaborator's role, using only the numeric
 * ordering of SharedRole values. The two bound values are the collaborator's role and the user's
 * own role. The converter parameter is the list of all available roles. The private constructor
 * leaves Default as the only instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace Armonia.UI.Views.Converters
{
    public class CanChangeUserRoleMultiConverter : IMultiValueConverter
    {
        public static CanChangeUserRoleMultiConverter Default => Instancer._Instance;

        CanChangeUserRoleMultiConverter()
        {
        }

        #region IMultiValueConverter Members
        /// <summary>
        /// first input is the current role, second is the my role, parameter must be an IList of SharedRole containing all the available roles
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SharedRole fromRole, myRole;
            IList<SharedRole> allRoles;

            // Fewer than two values, a parameter that is not an IList<SharedRole>, or a value of
            // the wrong type yields Binding.DoNothing, which leaves the target unchanged.
            if (values.Length < 2 || !(parameter is IList<SharedRole> p) ||
                !(values[0] is SharedRole r) || !(values[1] is SharedRole me))
                return System.Windows.Data.Binding.DoNothing;
            else
            {
                fromRole = r;
                myRole = me;
                allRoles = p;
            }

            // Worked example with roles valued 0, 1 and 2, where my role is 1: a collaborator at 0
            // gives false; a collaborator at 1 gives true because role 2 exists above me. If my
            // role is 2 (the top), a collaborator at 2 gives false and one at 1 gives true.
            if (fromRole < myRole)
                return false;
            else if (allRoles.Count(x => myRole < x) > 0)
                return true;
            else
                return fromRole != myRole;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly CanChangeUserRoleMultiConverter _Instance = new CanChangeUserRoleMultiConverter();
        }

        #endregion
    }
}
