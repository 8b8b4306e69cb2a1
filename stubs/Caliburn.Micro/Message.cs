// Stand-in for Caliburn.Micro's Message (old synchronous API): the attached handler that actions
// of an element (and of its children) are sent to, and the attached messages that wire an element's
// events to methods of that handler (or of the element's data context).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Caliburn.Micro
{
    public static class Message
    {
        /// <summary>
        /// The object the element's actions are invoked on; inherited by the children.
        /// </summary>
        public static readonly DependencyProperty HandlerProperty =
            DependencyProperty.RegisterAttached("Handler", typeof(object), typeof(Message),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Sets the action handler of the element without touching its data context.
        /// </summary>
        public static void SetHandler(DependencyObject d, object value)
        {
            d.SetValue(HandlerProperty, value);
        }

        public static object GetHandler(DependencyObject d)
        {
            return d.GetValue(HandlerProperty);
        }

        /// <summary>
        /// Messages that wire the element's events to actions, written "[Event Name] = [Action Method(parameters)]"
        /// and separated by ';'. A parameter is $source (the element), $eventArgs, $dataContext, or a literal value.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message),
                new PropertyMetadata(null, OnAttachChanged));

        private static readonly DependencyProperty AttachedHandlersProperty =
            DependencyProperty.RegisterAttached("AttachedHandlers", typeof(List<KeyValuePair<EventInfo, Delegate>>), typeof(Message),
                new PropertyMetadata(null));

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The handlers of the previous messages leave the element before the new ones are wired.
            var attached = (List<KeyValuePair<EventInfo, Delegate>>)d.GetValue(AttachedHandlersProperty);
            if (attached != null)
            {
                foreach (var pair in attached)
                {
                    pair.Key.RemoveEventHandler(d, pair.Value);
                }
            }

            attached = new List<KeyValuePair<EventInfo, Delegate>>();
            d.SetValue(AttachedHandlersProperty, attached);

            var text = e.NewValue as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            foreach (var message in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = message.Split(new[] { '=' }, 2);
                if (parts.Length != 2)
                {
                    throw new FormatException("A message must be written as [Event Name] = [Action Method(parameters)]: " + message);
                }

                var eventName = ReadBracket(parts[0], "Event");
                var action = ReadBracket(parts[1], "Action");

                var open = action.IndexOf('(');
                var methodName = (open < 0 ? action : action.Substring(0, open)).Trim();
                var parameters = open < 0
                    ? new string[0]
                    : action.Substring(open + 1).TrimEnd(')', ' ').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();

                var eventInfo = d.GetType().GetEvent(eventName);
                if (eventInfo == null)
                {
                    throw new ArgumentException(d.GetType().Name + " has no event " + eventName + ".");
                }

                var invoker = new ActionInvoker(d, methodName, parameters);
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, invoker, ActionInvoker.HandleMethod);
                eventInfo.AddEventHandler(d, handler);
                attached.Add(new KeyValuePair<EventInfo, Delegate>(eventInfo, handler));
            }
        }

        /// <summary>
        /// The text after the keyword inside "[Keyword text]".
        /// </summary>
        private static string ReadBracket(string part, string keyword)
        {
            var text = part.Trim().TrimStart('[').TrimEnd(']').Trim();
            if (!text.StartsWith(keyword + " ", StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("Expected [" + keyword + " ...]: " + part);
            }

            return text.Substring(keyword.Length + 1).Trim();
        }

        /// <summary>
        /// Calls the action's method on the element's handler, or on its data context when it has none, with the
        /// message's parameters.
        /// </summary>
        private sealed class ActionInvoker
        {
            internal static readonly MethodInfo HandleMethod = typeof(ActionInvoker).GetMethod(nameof(Handle));

            private readonly DependencyObject m_Element;
            private readonly string m_MethodName;
            private readonly string[] m_Parameters;

            public ActionInvoker(DependencyObject element, string methodName, string[] parameters)
            {
                m_Element = element;
                m_MethodName = methodName;
                m_Parameters = parameters;
            }

            public void Handle(object sender, EventArgs e)
            {
                var target = GetHandler(m_Element) ?? (m_Element as FrameworkElement)?.DataContext;
                var method = target?.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == m_MethodName && x.GetParameters().Length == m_Parameters.Length);
                if (method == null)
                {
                    throw new InvalidOperationException("No target found for method " + m_MethodName + ".");
                }

                var formal = method.GetParameters();
                var values = new object[formal.Length];
                for (var i = 0; i < formal.Length; i++)
                {
                    values[i] = Resolve(m_Parameters[i], formal[i].ParameterType, e);
                }

                method.Invoke(target, values);
            }

            private object Resolve(string parameter, Type type, EventArgs e)
            {
                switch (parameter.ToLowerInvariant())
                {
                    case "$source":
                        return m_Element;
                    case "$eventargs":
                        return e;
                    case "$datacontext":
                        return (m_Element as FrameworkElement)?.DataContext;
                }

                var literal = parameter.Trim('\'', '"');
                return type.IsAssignableFrom(typeof(string)) ? literal : Convert.ChangeType(literal, type, CultureInfo.InvariantCulture);
            }
        }
    }
}
