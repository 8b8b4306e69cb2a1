/*
 * Maps operation types to bool-returning handler callbacks through Register and Unregister, and
 * executes an operation, returning a nullable bool.
 */
using System;
namespace DalroVio.Entities
{
    public delegate bool OperationHandlerCallback(Operation operation);

    public interface IOperationConsumer
    {
        bool Register(Type operationType, OperationHandlerCallback callback);
        bool Unregister(Type operationType);
        bool? Execute(Operation operation);
    }
}
