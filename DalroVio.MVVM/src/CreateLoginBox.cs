/*
 * Parameterless factory signature whose call yields an ILoginBox with credentials.
 */
namespace DalroVio.MVVM
{
    public delegate ILoginBox CreateLoginBox();
}
