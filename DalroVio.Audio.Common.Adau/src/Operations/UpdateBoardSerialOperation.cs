/*
 * Carries the board serial string of one module unchanged, unlike the name operations, which trim
 * NUL characters.
 */
namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateBoardSerialOperation : BaseOperation
    {
        public string BoardSerial { get; private set; }
        public UpdateBoardSerialOperation(uint id, string boardSerial)
            : base(id)
        {
            BoardSerial = boardSerial;
        }
    }
}
