/*
 * Chooses the button-bar DataTemplate for a workspace state and falls back to an empty template on
 * every failure. The key combines the container's selector type with the state's runtime type. The
 * selector type comes from the DynamicTemplateSelectorType attached property on the container
 * element, and templates are read from the shared ButtonsViewStates.Istance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.States;
using Armonia.Workspace.Views.WsButtons;

namespace Armonia.Workspace.Views.Selectors
{
    public class ButtonsWorkspaceStateTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate m_emptyTemplate;
        
        private static ButtonsWorkspaceStateTemplateSelector m_istance;
        public static ButtonsWorkspaceStateTemplateSelector Istance => m_istance ?? (m_istance = new ButtonsWorkspaceStateTemplateSelector());
        

        private ButtonsWorkspaceStateTemplateSelector()
        {
            // Built once and handed back on every miss instead of null, so the caller always
            // receives a template object.
            this.m_emptyTemplate = new DataTemplate();
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ButtonsViewStates buttonsState = ButtonsViewStates.Istance;
            if (buttonsState == null)
            {
                return this.m_emptyTemplate;
            }
            
            if (item == null)
            {
                return this.m_emptyTemplate;
            }

            if (!(container is FrameworkElement element))
            {
                return this.m_emptyTemplate;
            }

            string templateContainer = AttachedProperties.DynamicTemplateSelectorType.GetTemplateSelectorType(element).ToUpper();
            if (string.IsNullOrWhiteSpace(templateContainer))
            {
                return this.m_emptyTemplate;
            }

           // A state whose ShowTopButtonBars is false gets the empty template, which hides its
           // bar.
           if (!(item is BaseWorkspaceState buttonsWorkspaceState) || !buttonsWorkspaceState.ShowTopButtonBars)
            {
                return this.m_emptyTemplate;
            }
            // This is the runtime type, so a subclass of a state needs its own entry rather than
            // inheriting the one for its base type.
            Type t = item.GetType();

            // The selector type is upper-cased but the type name is not; with selector type "top"
            // the key is DATA_BUTTONS_TOP_ followed by the namespace-qualified type name.
            string key = $"DATA_BUTTONS_{templateContainer}_{t}";

            DataTemplate dt = null;

            if (buttonsState.Contains(key))
            {
                dt = buttonsState[key] as DataTemplate;
            }

            // A missing key and an entry that is not a DataTemplate both end in the empty
            // template.
            return dt ?? this.m_emptyTemplate;
        }
    }
}
