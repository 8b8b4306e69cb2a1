namespace DalroVio.Audio.Common.Adau.Operations
{
    /// <summary>
    /// This operation carries raw current and voltage meter readings for two channels.
    /// </summary>
    public class UpdateVUMeterOperation : BaseOperation
    {
        public short IMeter1 { get; private set; }
        public short VMeter1 { get; private set; }
        public short IMeter2 { get; private set; }
        public short VMeter2 { get; private set; }

        public UpdateVUMeterOperation(uint id, short _IMeter1, short _VMeter1, short _IMeter2, short _VMeter2)
            : base(id)
        {
            IMeter1 = _IMeter1;
            VMeter1 = _VMeter1;
            IMeter2 = _IMeter2;
            VMeter2 = _VMeter2;
        }
    }
}
