/*
 * Handler signature for the command-discarded event, taking a sender and
 * CommandDiscardedEventArgs.
 */
namespace DalroVio.Entities
{
  public delegate void CommandDiscardedEventHandler(object sender, CommandDiscardedEventArgs args);
}
