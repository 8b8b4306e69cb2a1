/*
 * Groups several Command objects into one command whose id is the concatenation of the inner ids,
 * and whose busy, link-pause and desynchronization flags can be widened by the inner commands.
 * Inner outcomes reach subclasses through the internal signal methods, which forward to
 * overridable hooks. Subclasses may edit the list through protected add, insert and remove
 * methods. GetAllSubCommands flattens nested aggregates depth-first.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

#pragma warning disable 1591

namespace DalroVio.Network
{
   public class AggregatedCommand : BaseAggregatedCommand
   {
      readonly string m_CommandId;
      readonly List<Command> m_Commands;

      public override ReadOnlyCollection<Command> Commands
      {
         // Returns a read-only view over the live list, so later protected edits show through it.
         get { return m_Commands.AsReadOnly(); }
      }

      public override string CommandId { get { return m_CommandId; } }

      /// <summary>
      /// When set, each command flag of the aggregate is also set when any inner command sets it.
      /// </summary>
      public bool OverrideInnerCommandFlags { get; set; }

      protected override bool GetSetsBusyState()
      {
         // The && binds tighter than ||, so a true base value wins on its own. With base false,
         // override true and one busy inner command, the result is true. With override false it is
         // false whatever the inner commands say. The two methods below follow the same rule.
         return base.GetSetsBusyState() || OverrideInnerCommandFlags && m_Commands.Any(c => c.SetsBusyState);
      }

      protected override bool GetNeedsCommunicationLinkPaused()
      {
         return base.GetNeedsCommunicationLinkPaused() || OverrideInnerCommandFlags && m_Commands.Any(c => c.NeedsCommunicationLinkPaused);
      }

      protected override bool GetIgnoreDesynchronizationAfterCommandExecution()
      {
         return base.GetIgnoreDesynchronizationAfterCommandExecution() || OverrideInnerCommandFlags && m_Commands.Any(c => c.IgnoreDesynchronizationAfterCommandExecution);
      }

      public AggregatedCommand(params Command[] commands)
      {
         // A null or empty array is rejected before anything is built.
         if (commands == null || commands.Length == 0)
         {
            throw new ArgumentException("At least one command should be provided", nameof(commands));
         }
         m_Commands = new List<Command>();
         StringBuilder sb = new StringBuilder();
         for (int i = 0; i < commands.Length; i++)
         {
            Command command = commands[i];
            if (command != null)
            {
               m_Commands.Add(command);
               // Ids are joined with no separator, so inner ids "A" and "B" give "AB". The id is
               // fixed here, so later Add or Remove calls leave it unchanged.
               sb.Append(command.CommandId);
            }
            else
            {
               // A null entry aborts construction, with the parameter named by its index, e.g.
               // commands[1].
               throw new ArgumentNullException($"{nameof(commands)}[{i}]");
            }
         }
         m_CommandId = sb.ToString();
      }

      internal void _SignalInnerCommandFailed(Command command)
      {
         OnInnerCommandFailed(command);
      }
      internal void _SignalInnerCommandSucceeded(Command command, Operation operation)
      {
         OnInnerCommandSucceeded(command, operation);
      }

      /// <summary>
      /// Both hooks do nothing by default; subclasses override them to react to inner results.
      /// </summary>
      protected virtual void OnInnerCommandFailed(Command command)
      {
      }

      protected virtual void OnInnerCommandSucceeded(Command command, Operation operation)
      {
      }

      protected virtual void Add(Command command)
      {
         // Unlike the constructor, Add and Insert skip a command already present by Equals, so
         // duplicates can exist only if passed at construction.
         if (!m_Commands.Contains(command))
         {
            m_Commands.Add(command);
         }
      }
      protected virtual void Insert(int index, Command command)
      {
         if (!m_Commands.Contains(command))
         {
            m_Commands.Insert(index, command);
         }
      }
      protected virtual bool Remove(Command command)
      {
         return m_Commands.Remove(command);
      }
      protected virtual void RemoveAt(int index)
      {
         m_Commands.RemoveAt(index);
      }
      public override string ToString()
      {
         return $"{base.ToString()}{{Aggregated, Count: {m_Commands.Count}}}";
      }

      public Command[] GetAllSubCommands(bool keepAggregated = true)
      {
         List<Command> subCommands = new List<Command>();
         // Entries come depth-first: [A, Agg(B, C)] gives A, Agg, B, C with keepAggregated true
         // and A, B, C with false.
         foreach (Command c in m_Commands)
         {
            if (c is AggregatedCommand aggregated)
            {
               if (keepAggregated)
               {
                  subCommands.Add(c);
               }
               // Inner levels pass the same flag, so with keepAggregated false every level
               // drops its aggregate entries.
               subCommands.AddRange(aggregated.GetAllSubCommands(keepAggregated));
            }
            else
            {
               subCommands.Add(c);
            }
         }
         return subCommands.ToArray();
      }
   }
}
