/*
 * Base for commands sent to a device. A command carries its parameters, the time it was invoked, a
 * cache flag and the response read back for it. Three behaviour flags are stored in fields, but
 * their getters go through overridable methods. Command<T> adds a typed Value on top of
 * SetValueCommand.
 */
using System;
using System.Runtime.CompilerServices;

namespace DalroVio.Entities
{
  public abstract class Command
  {
    /// <summary>
    /// The default id is the runtime type's full name, so every instance of one class shares an id;
    /// the periodic register in BaseRemoteableEntityModel is keyed by this value.
    /// </summary>
    public virtual string CommandId => GetType().ToString();
    public DateTime InvokedTime { get; set; }
    public bool IsCached { get; set; }

    /// <summary>
    /// The setter writes the field, but the getter goes through GetSetsBusyState, so an override
    /// there can make a set value invisible; the other two flags work the same way.
    /// </summary>
    public bool SetsBusyState
    {
      get => GetSetsBusyState();
      set => m_SetBusyState = value;
    }

    public bool NeedsCommunicationLinkPaused
    {
      get => GetNeedsCommunicationLinkPaused();
      set => m_NeedsCommunicationLinkPaused = value;
    }

    public bool IgnoreDesynchronizationAfterCommandExecution
    {
      get => GetIgnoreDesynchronizationAfterCommandExecution();
      set => m_IgnoreDesynchronizationAfterCommandExecution = value;
    }

    protected bool m_SetBusyState;
    protected bool m_NeedsCommunicationLinkPaused;
    protected bool m_IgnoreDesynchronizationAfterCommandExecution;
    public object[] Parameters { get; set; }

    /// <summary>
    /// The answer a protocol handler read back for this command (null when none came).
    /// </summary>
    public object Response { get; private set; }

    public void OnResponse(object response)
    {
      // Each call overwrites any earlier response.
      Response = response;
    }


    protected Command()
    {
      // Commands built without arguments carry null rather than an empty array, so code that reads
      // Parameters has to handle null.
      Parameters = null;
    }

    protected Command(params object[] parameters)
    {
      Parameters = parameters;
    }

    protected virtual bool GetIgnoreDesynchronizationAfterCommandExecution()
    {
      return m_IgnoreDesynchronizationAfterCommandExecution;
    }

    protected virtual bool GetNeedsCommunicationLinkPaused()
    {
      return m_NeedsCommunicationLinkPaused;
    }

    protected virtual bool GetSetsBusyState()
    {
      return m_SetBusyState;
    }
  }

  /// <summary>
  /// Passes its parameters through to SetValueCommand's constructor.
  /// </summary>
  public abstract class Command<T> : DalroVio.Entities.Commands.SetValueCommand
  {
    public T Value { get; set; }

    protected Command()
    {
    }

    protected Command(params object[] parameters)
      : base(parameters)
    {
    }

    protected Command(T value, params object[] parameters)
      : base(parameters)
    {
      // Value is assigned after the base constructor has finished.
      Value = value;
    }
  }
}
