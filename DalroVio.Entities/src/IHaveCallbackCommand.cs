/*
 * Pairs a read-only CommandCallBack with a settable boolean command result.
 */
namespace DalroVio.Entities
{
    public interface IHaveCallbackCommand
    {
        CommandCallBack CommandHandlerCallBack { get; }
        bool CommandResult { get; set; }
    }
}
