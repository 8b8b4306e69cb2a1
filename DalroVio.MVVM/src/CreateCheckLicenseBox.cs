/*
 * Parameterless factory signature whose call yields an ICheckLicenseBox.
 */
namespace DalroVio.MVVM
{
    public delegate ICheckLicenseBox CreateCheckLicenseBox();
}
