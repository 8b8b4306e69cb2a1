/*
 * Extension helpers that walk a component's container chain, starting at its Container and
 * following each Parent, to find typed ancestors and to combine restriction flags. IsRestricted
 * and GetRestrictionInfo both rely on FindParents filtered to restricted containers, so a
 * restriction at any ancestor level affects the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Entities.Components;
public static class IComponentExtensions
{
    public static T ParentOrDefault<T>(this IComponent current) where T : IComponentContainer => current.ParentOrDefault<T>(null);

    /// <summary>
    /// Returns the nearest matching ancestor. A null component, or a chain with no match, gives
    /// default.
    /// </summary>
    public static T ParentOrDefault<T>(this IComponent current, Predicate<T> predicate) where T : IComponentContainer
    {
        if (current != null)
        {
            for (var parent = current.Container; parent != null; parent = parent.Parent)
            {
                if (parent is T p)
                {
                    if (predicate == null || predicate(p))
                    {
                        return p;
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Lazy iterator that yields matches nearest first. Container is read only when enumeration
    /// starts, not when the method is called.
    /// </summary>
    public static IEnumerable<T> FindParents<T>(this IComponent current, Predicate<T> predicate = null)
    {
        var parent = current.Container;

        while (parent != null)
        {
            if (parent is T p)
            {
                if (predicate == null || predicate(p))
                {
                    yield return p;
                }
            }
            parent = parent.Parent;
        }
    }


    public static bool IsRestricted(this IComponent currentComponent)
    {
        bool restricted = false;

        if (currentComponent is IRestrictedComponent component)
        {
            restricted = component.Restricted;
        }

        // Ancestors are checked only when the component's own flag has not already decided the
        // result.
        if (!restricted)
        {
            restricted = currentComponent.FindParents<IRestrictedComponentContainer>(x => x.Restricted).Any();
        }

        return restricted;
    }

    /// <summary>
    /// Permissions are ANDed across the component and every restricted ancestor. Unrestricted
    /// levels add nothing, so with no restriction anywhere both permissions stay true. Example: a
    /// restricted component that allows default commands, under a restricted container that forbids
    /// them, yields isRestricted true and allowCommandsDefault false.
    /// </summary>
    public static void GetRestrictionInfo(this IComponent currentComponent
                                            , out bool isRestricted
                                            , out bool allowCommandsDefault
                                            , out bool allowEditableSet)
    {
        bool allowCmdDefault = true;
        bool allowEditable = true;

        bool restricted = false;

        if (currentComponent is IRestrictedComponent component)
        {
            if (component.Restricted)
            {
                restricted = true;
                allowCmdDefault &= component.AllowsDefaultCommandSend;
                allowEditable &= component.AllowsVirtualStatusSet;
            }
        }

        foreach (IRestrictedComponentContainer parent in currentComponent.FindParents<IRestrictedComponentContainer>(x => x.Restricted))
        {
            restricted = true;
            allowCmdDefault &= parent.AllowsDefaultCommandSend;
            allowEditable &= parent.AllowsVirtualStatusSet;
        }

        isRestricted = restricted;
        allowCommandsDefault = allowCmdDefault;
        allowEditableSet = allowEditable;
    }
}
