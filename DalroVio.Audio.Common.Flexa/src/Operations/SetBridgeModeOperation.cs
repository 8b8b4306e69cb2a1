namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> This operation sets the flexa to Bridge mode, it is merely a placeholder</summary>
    public class SetBridgeModeOperation : BaseOperation
    {
        public SetBridgeModeOperation()
        {
        }
    }
}
