/*
 * Handler signature for the command-invoked event, taking a sender and CommandInvokedEventArgs.
 */
namespace DalroVio.Entities
{
  public delegate void CommandInvokedEventHandler(object sender, CommandInvokedEventArgs args);
}
