/*
 * Parameterless signature whose call returns a CheckLicenseBoxReturn license-check outcome.
 */
namespace DalroVio.MVVM
{
    public delegate CheckLicenseBoxReturn ShowCheckLicenseBox();
}
