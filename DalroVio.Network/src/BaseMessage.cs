/*
 * Common base for messages: it records the local creation time and a changeable priority and
 * leaves the id to subclasses. The short description returns that id by default, while the long
 * description falls back to ToString.
 */
using System;

namespace DalroVio.Network
{
   public abstract class BaseMessage : IMessage
   {
      public abstract string MessageId { get; }

      public DateTime CreationTime { get; }
      public int Priority { get; set; }

      protected BaseMessage(int priority)
      {
         Priority = priority;
         CreationTime = DateTime.Now;
      }
      /// <summary>
      /// Overridable description method
      /// </summary>
      public virtual string GetMessageDescription()
      {
         return ToString();
      }
      /// <summary>
      /// Overridable short description method
      /// </summary>
      public virtual string GetMessageShortDescription()
      {
         return MessageId;
      }
      public override string ToString()
      {
         return base.ToString() ?? MessageId;
      }
   }
}
