namespace GarroTo.Communication.Response.Dante
{
    /// <summary>
    /// Reply to <see cref="Command.Dante.PatchDanteDevice"/>: whether the patch was accepted.
    /// </summary>
    public class DantePatchingResponse : BaseServiceCommand<bool>
    {
        public const string CODE = "DP";

        public DantePatchingResponse() : base(CODE)
        {
        }
    }
}
