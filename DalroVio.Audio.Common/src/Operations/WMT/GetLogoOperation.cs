/*
 * Operation that carries a WMTImage logo. Unlike the other operations, its Logo property can be
 * reassigned after construction.
 */
using DalroVio.Audio.Common.WMT;

namespace DalroVio.Audio.Common.Operations.WMT
{
    public class GetLogoOperation : BaseOperation
    {
        public WMTImage Logo { get; set; }

        public GetLogoOperation(WMTImage logo)
        {
            Logo = logo;
        }
    }
}
