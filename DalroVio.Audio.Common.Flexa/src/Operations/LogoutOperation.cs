namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class LogoutOperation : BaseOperation
    {
    }
}
