using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    /// <summary>
    /// Operation holding a MAC address string; the constructor's name argument is stored as
    /// MacAddress without checks.
    /// </summary>
    public class UpdateMacAddressOperation : Operation, IGetMacAddressParameters, IHaveMacAddress
    {
        public string MacAddress { get; private set; }

        public UpdateMacAddressOperation(string name)
        {
            MacAddress = name;
        }
    }
}
