/*
 * Request delegates; the synchronous one outputs an Operation, default timeout 10000.
 */
namespace DalroVio.Entities {
  public delegate void CommandInvokeEventDelegate(Command c);

  public delegate void CommandInvokeSynchEventDelegate(Command c, out Operation o, int timeout = 10000);
}
