/*
 * Declares the four IP class values and the delegate for class-change notifications.
 */
using System.Resources;

namespace DalroVio.Controls
{
   public delegate void ClassChangedEventHandler(object sender, IPClass NewClass);

   public enum IPClass : int
   {
      ClassA = 0,
      ClassB = 1,
      ClassC = 2,
      Undefined = 3
   }
}
