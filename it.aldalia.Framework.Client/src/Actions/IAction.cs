/*
 * Contract for an action attached to an IFunction: it exposes Enabled and Parent with change
 * events, runs through Execute and raises FunctionCall.
 */
using System;
using it.aldalia.Framework.Client.Functions;

namespace it.aldalia.Framework.Client.Actions
{
  public interface IAction
  {
    event EventHandler EnabledChanged;
    bool Enabled { get; }
    event EventHandler ParentChanged;
    IFunction Parent { get; set; }
    void Execute();
    event FunctionCallDelegate FunctionCall;
    ActionDescription ActionDescription { get; set; }
  }
}
