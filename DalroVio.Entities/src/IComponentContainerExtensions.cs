/*
 * Extension methods walk and link trees of component containers through their Parent and Children
 * links. The upward searches start at the container's parent, so the starting container is never
 * tested. FindChildren walks the tree breadth first. IsRestricted combines the container's own
 * flag with FindParents. LinksComponents pairs two trees node by node and index by index, linking
 * matching components and recursing into children. UnlinksComponents clears those links over a
 * whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public static class IComponentContainerExtensions
    {
        /// <summary>
        /// Returns the nearest ancestor that is a T and passes the predicate, or default(T) once a
        /// container with no Parent is reached. A null predicate accepts any T. Example: in the
        /// chain A→B→C, calling it on C checks B and then A, but never C.
        /// </summary>
        public static T ParentOrDefault<T>(this IComponentContainer current, Predicate<T> predicate = null) where T : IComponentContainer
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }

            IComponentContainer internalComponent = current;

            // Moving to the parent before the first test is what skips current itself.
            while ((internalComponent = internalComponent.Parent) != null)
            {
                if (internalComponent is T)
                {
                    if (predicate == null || predicate((T)internalComponent) == true)
                    {
                        return (T)internalComponent;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// A container that implements IHaveRootEntity answers with its RootEntity, and no parents
        /// are walked. Otherwise the chain is followed up to the container whose Parent is null,
        /// which may be current itself.
        /// </summary>
        public static IComponentContainer RootElement(this IComponentContainer current)
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }

            IHaveRootEntity hasRootElement = current as IHaveRootEntity;
            if (hasRootElement != null)
            {
                return hasRootElement.RootEntity;
            }
            else
            {
                IComponentContainer internalComponent = current;
                while (internalComponent.Parent != null)
                {
                    internalComponent = internalComponent.Parent;
                }
                return internalComponent;
            }
        }

        /// <summary>
        /// Same upward search as ParentOrDefault, but a miss throws InvalidOperationException
        /// naming T, so use it only where that ancestor must exist.
        /// </summary>
        public static T Parent<T>(this IComponentContainer current, Predicate<T> predicate = null) where T : IComponentContainer
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }

            IComponentContainer internalComponent = current;
            while ((internalComponent = internalComponent.Parent) != null)
            {
                if (internalComponent is T)
                {
                    if (predicate == null || predicate((T)internalComponent) == true)
                    {
                        return (T)internalComponent;
                    }
                }
            }

            throw new InvalidOperationException(String.Format("Unable to retrieve a parent of type '{0}'", typeof(T)));
        }

        /// <summary>
        /// Restricted when the container is itself an IRestrictedComponentContainer with Restricted
        /// set, or when any ancestor of that type has it set. The ancestor walk runs only if the
        /// container's own flag was not already true.
        /// </summary>
        public static bool IsRestricted(this IComponentContainer currentContainer)
        {
            bool restricted = false;

            IRestrictedComponentContainer directContainer = currentContainer as IRestrictedComponentContainer;
            if (directContainer != null)
            {
                restricted = directContainer.Restricted;
            }

            if (restricted == false)
            {
                restricted = currentContainer.FindParents<IRestrictedComponentContainer>(c => c.Restricted).Any();
            }
            return restricted;
        }

        /// <summary>
        /// Breadth-first and lazy: every child is enqueued before its type is tested, so the
        /// subtree under a non-T child is still searched. The start node is never yielded, and each
        /// enumeration walks the tree afresh.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this IComponentContainer current, Predicate<T> predicate = null) where T : IComponentContainer
        {
            Queue<IComponentContainer> todo = new Queue<IComponentContainer>();
            todo.Enqueue(current);

            do
            {
                IComponentContainer currentNode = todo.Dequeue();

                foreach (IComponentContainer child in currentNode.Children)
                {
                    todo.Enqueue(child);

                    if (child is T)
                    {
                        if (predicate == null || predicate((T)child) == true)
                        {
                            yield return (T)child;
                        }
                    }
                }
            } while (todo.Count > 0);
        }

        /// <summary>
        /// Yields matching ancestors from the nearest upward. T has no constraint here, so
        /// ancestors can be matched by an interface such as IRestrictedComponentContainer.
        /// </summary>
        public static IEnumerable<T> FindParents<T>(this IComponentContainer current, Predicate<T> predicate = null)
        {
            IComponentContainer internalComponent = current.Parent;
            while (internalComponent != null)
            {
                if (internalComponent is T)
                {
                    if (predicate == null || predicate((T)internalComponent) == true)
                    {
                        yield return (T)internalComponent;
                    }
                }

                internalComponent = internalComponent.Parent;
            }
        }

        /// <summary>
        /// Stops at the first ancestor that is a T and passes the predicate. If none does, the walk
        /// ends at null, and the cast returns null for reference types.
        /// </summary>
        public static T FindParent<T>(this IComponentContainer current, Predicate<T> predicate = null)
        {
            IComponentContainer internalComponent = current.Parent;
            // The predicate is called only after the type test has passed.
            while (internalComponent != null && (!(internalComponent is T) || (predicate != null && !predicate((T)internalComponent))))
            {
                internalComponent = internalComponent.Parent;
            }
            return (T)internalComponent;
        }

        /// <summary>
        /// Components are gathered as Components followed by any extra link components, so both
        /// sides must list them in the same order. Destination entries beyond the source's count
        /// are left alone. A source with more components throws before any component at that level
        /// is linked. A source with more children than dest links no children at that level.
        /// </summary>
        public static void LinksComponents(this IComponentContainer source, IComponentContainer dest, bool master = false)
        {
            //Linking components between dynamic containers and their dynamic clone don't work at first time, because "source" side doesn't create children in constructor.
            //Not restricted source components.
            IComponent[] source_Components = source.Components.ToArray();
            //Not restricted dest components.
            IComponent[] dest_Components = dest.Components.ToArray();

            //Not restricted source children.
            IComponentContainer[] source_Children = source.Children.ToArray();
            //Not restricted dest children.
            IComponentContainer[] dest_Children = dest.Children.ToArray();

            //is possible that pair of container (root container, for example) are the same type but one have Extra Links.
            if (source is IProvideExtraLinkComponents && dest is IProvideExtraLinkComponents)
            {
                //Get a list of Extra Link for source.
                IComponent[] temp_source = ((IProvideExtraLinkComponents)source).ExtraLinkComponents().ToArray();
                //Get a list of Extra Link for dest.
                IComponent[] temp_dest = ((IProvideExtraLinkComponents)dest).ExtraLinkComponents().ToArray();

                //concat the list of Extra Link components for linking.
                source_Components = source_Components.Concat(temp_source).ToArray();
                //concat the list of Extra Link components for linking.
                dest_Components = dest_Components.Concat(temp_dest).ToArray();
            }

            // The destination records the source as its LinkedContainer whether or not master is
            // set.
            if (source is DynamicComponentContainer && dest is DynamicComponentContainer)
            {
                DynamicComponentContainer dsource = (DynamicComponentContainer)source;
                DynamicComponentContainer ddest = (DynamicComponentContainer)dest;
                // In master mode, a child-count mismatch is settled by removing every destination
                // child, cloning each source child into the destination and re-reading the
                // children so that indices pair with the fresh clones. Example: 3 source children
                // against 2 destination children leads to 2 removals and 3 clones.
                if (master && source is ISupportCloneChildren && dest is ISupportCloneChildren)
                {
                    //check for removing elements
                    if (source_Children.Length != dest_Children.Length)
                    {
                        ISupportCloneChildren dsc = (ISupportCloneChildren)dest;
                        foreach (IComponentContainer cc in dest_Children)
                            dsc.RemoveChildren(cc);

                        //re-clone children in src
                        foreach (IComponentContainer cc in source_Children)
                            dsc.CloneChildren(cc);

                        dest_Children = dest.Children.ToArray();
                    }
                }
                ddest.LinkedContainer = dsource;
            }

            if (source_Components.Length <= dest_Components.Length)
            {
                for (int i = 0; i < source_Components.Length; i++)
                {
                    // Pairing is by position only, so a type mismatch at any index throws, and
                    // components linked at earlier indices stay linked.
                    if (source_Components[i].GetType() != dest_Components[i].GetType())
                        throw new System.Reflection.AmbiguousMatchException("ComponentContainer doesn't match Components types");

                    // Components that are not both linkable and editable are still type-checked,
                    // but they are not linked.
                    if (source_Components[i].IamLinkable == true &&
                        source_Components[i] is IEditableComponent)
                    {
                        string editableState = "EditableState";
                        if (source_Components[i] is IEditableMultiComponent)
                            editableState = "BaseEditableState";

                        source_Components[i].LinkComponent(dest_Components[i], editableState);
                    }
                }

                if (source_Children.Length <= dest_Children.Length)
                    for (int i = 0; i < source_Children.Length; i++)
                    {
                        LinksComponents(source_Children[i], dest_Children[i], master);
                    }
            }
            else
            {
                throw new System.Reflection.AmbiguousMatchException("Source and Destination Components differs in number.");
            }
        }

        /// <summary>
        /// Unlinks every component that is not read-only, including extra link components. It also
        /// drops a dynamic container's LinkedContainer, then recurses depth first into the
        /// children. Only this side's links are touched.
        /// </summary>
        public static void UnlinksComponents(this IComponentContainer source)
        {
            foreach (var component in source.Components)
                if (!(component is IReadOnlyComponent))
                    component.UnLinkComponent();
            if (source is IProvideExtraLinkComponents)
            {
                var extraLinks = ((IProvideExtraLinkComponents)source).ExtraLinkComponents();
                foreach (var component in extraLinks)
                    if (!(component is IReadOnlyComponent))
                        component.UnLinkComponent();
            }

            if (source is DynamicComponentContainer)
                ((DynamicComponentContainer)source).LinkedContainer = null;
            foreach (var container in source.Children)
                container.UnlinksComponents();
        }
    }
}
