/*
 * Handler signature for the command-failed event, taking a sender and CommandFailedEventArgs.
 */
namespace DalroVio.Entities
{
  public delegate void CommandFailedEventHandler(object sender, CommandFailedEventArgs args);
}
