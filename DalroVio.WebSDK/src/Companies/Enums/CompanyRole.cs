/*
 * Roles combine as bit flags: Admin 1, Builder 2, Publisher 4, so Admin | Publisher is 5.
 */
using System;

namespace DalroVio.WebSDK.Companies.Enums {
    [Flags]
    public enum CompanyRole {
        Admin = 1 << 0,
        Builder = 1 << 1,
        Publisher = 1 << 2
    }
}
