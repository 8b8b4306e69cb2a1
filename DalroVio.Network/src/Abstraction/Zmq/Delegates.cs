/*
 * Declares the handler signature for Zmq communication error notifications.
 */
using System;

namespace DalroVio.Network.Abstraction.ZMQ{
    /// <summary>
    /// Handlers get only the sender and plain EventArgs, with no error details.
    /// </summary>
    public delegate void ZmqCommunicationErrorDelegate(object sender,EventArgs args);
}
