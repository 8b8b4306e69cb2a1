namespace Armonia.UI.ViewModels.Ribbon
{
   using System;
   using System.Windows;
   using System.Windows.Input;

   /// <summary>
   /// Ribbon button that runs a command: a routed command is raised on its target element (found when the
   /// button is used), any other command is executed with the parameter. Its view is Armonia.UI.Views's CommandRibbonItem.
   /// </summary>
   public class CommandRibbonItem : QuickableRibbonItem
   {
      private readonly Func<object> m_TargetCallback;

      public ICommand Command { get; private set; }

      public object Parameter { get; set; }

      /// <summary>
      /// The element the command runs on (null: none).
      /// </summary>
      public object Target
      {
         get { return m_TargetCallback == null ? null : m_TargetCallback(); }
      }

      /// <summary>
      /// For items that set their command later.
      /// </summary>
      protected CommandRibbonItem(Guid? guid = null)
         : base(guid)
      {
      }

      public CommandRibbonItem(ICommand command, object parameter = null, Func<object> targetCallback = null, Guid? guid = null)
         : base(guid)
      {
         if (command == null)
            throw new ArgumentNullException("command");
         Command = command;
         Parameter = parameter;
         m_TargetCallback = targetCallback;
      }

      public CommandRibbonItem(ICommand command, object parameter = null, WeakReference targetReference = null, Guid? guid = null)
         : this(command, parameter, targetFrom(targetReference), guid)
      {
      }

      public CommandRibbonItem(ICommand command, object parameter = null, object target = null, Guid? guid = null)
         : this(command, parameter, targetFrom(target), guid)
      {
      }

      private static Func<object> targetFrom(WeakReference targetReference)
      {
         if (targetReference == null)
            throw new ArgumentNullException("targetReference");
         return () => targetReference.Target;
      }

      private static Func<object> targetFrom(object target)
      {
         if (target == null)
            throw new ArgumentNullException("target");
         return () => target;
      }

      public bool CanExecute()
      {
         if (Command == null)
            return false;
         var routed = Command as RoutedCommand;
         return routed != null ? routed.CanExecute(Parameter, Target as IInputElement) : Command.CanExecute(Parameter);
      }

      public void Execute()
      {
         if (!CanExecute())
            return;
         var routed = Command as RoutedCommand;
         if (routed != null)
            routed.Execute(Parameter, Target as IInputElement);
         else
            Command.Execute(Parameter);
      }
   }
}
