/*
 * Averaging choices cast from a status reply's Avg value: none at 0, FIFO depths 2 to 16 at 1 to
 * 4, Var1 to Var10 at 5 to 14, then Fast, Slow, Inf.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_AVGERAGE
    {
        SapiAvgNone = 0,
        SapiAvgFIFO2 = 1,
        SapiAvgFIFO4 = 2,
        SapiAvgFIFO8 = 3,
        SapiAvgFIFO16 = 4,
        SapiAvgVar1 = 5,
        SapiAvgVar2 = 6,
        SapiAvgVar3 = 7,
        SapiAvgVar4 = 8,
        SapiAvgVar5 = 9,
        SapiAvgVar6 = 10,
        SapiAvgVar7 = 11,
        SapiAvgVar8 = 12,
        SapiAvgVar9 = 13,
        SapiAvgVar10 = 14,
        SapiAvgFast = 15,
        SapiAvgSlow = 16,
        SapiAvgInf = 17,
    }
}
