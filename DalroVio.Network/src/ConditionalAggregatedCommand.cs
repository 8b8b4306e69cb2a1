using DalroVio.Entities;
using System;

#pragma warning disable 1591

namespace DalroVio.Network
{
   /// <summary>
   /// Runs the first command; when its answer passes the condition (always, without one) the main
   /// command and then the last follow, otherwise only the else command. Null commands are
   /// skipped; a first command that fails ends the run.
   /// </summary>
   public class ConditionalAggregatedCommand : AggregatedCommand
   {
      readonly Command m_FirstCommand;
      readonly Command m_MainCommand;
      readonly Command m_ElseCommand;
      readonly Command m_LastCommand;
      readonly Func<Operation, bool> m_Condition;

      public ConditionalAggregatedCommand(Command firstCommand, Command mainCommand, Command elseCommand, Command lastCommand, Func<Operation, bool> condition = null) : base(firstCommand)
      {
         m_FirstCommand = firstCommand;
         m_MainCommand = mainCommand;
         m_ElseCommand = elseCommand;
         m_LastCommand = lastCommand;
         m_Condition = condition;
      }

      protected override void OnInnerCommandSucceeded(Command command, Operation operation)
      {
         base.OnInnerCommandSucceeded(command, operation);
         if (command != m_FirstCommand)
         {
            return;
         }
         bool passed = m_Condition == null || m_Condition(operation);
         foreach (Command next in passed ? new[] { m_MainCommand, m_LastCommand } : new[] { m_ElseCommand })
         {
            if (next != null)
            {
               Add(next);
            }
         }
      }
   }
}
