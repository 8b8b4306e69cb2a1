/*
 * Implements an attached SubViews property. Each SubView names a target property path on the host
 * element and a model, and the view found for that model is bound and written to that path. When
 * SubViews is set, OnSubViewsChanged unhooks the previous collection and runs UpdateSubViews to
 * un-inject and inject. It then hooks the new collection and each of its items with two closures
 * that re-inject on later changes. The closures are stored on the host in a private read-only
 * attached InjectionToken, so the next change can remove exactly those handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Windows.Extensions;

namespace DalroVio.MVVM.Windows
{
	public static class View
	{
		private static readonly DependencyPropertyKey InjectionTokenPropertyKey = DependencyProperty.RegisterAttachedReadOnly("InjectionToken", typeof(InjectionToken), typeof(View), new FrameworkPropertyMetadata(null));

		private static readonly DependencyProperty InjectionTokenProperty = InjectionTokenPropertyKey.DependencyProperty;

		[global::System.Windows.AttachedPropertyBrowsableForTypeAttribute(typeof(DependencyObject))]
		private static InjectionToken GetInjectionToken(DependencyObject obj)
		{
			return (InjectionToken)obj.GetValue(View.InjectionTokenProperty);
		}

		private static void SetInjectionToken(DependencyObject obj, InjectionToken value)
		{
			obj.SetValue(View.InjectionTokenPropertyKey, value);
		}
		
		public static readonly DependencyProperty SubViewsProperty = DependencyProperty.RegisterAttached("SubViews", typeof(SubViewCollection), typeof(View), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(View.OnSubViewsChanged)));
		
		[global::System.Windows.AttachedPropertyBrowsableForTypeAttribute(typeof(DependencyObject))]
		public static SubViewCollection GetSubViews(DependencyObject obj)
		{
			return (SubViewCollection)obj.GetValue(View.SubViewsProperty);
		}

		public static void SetSubViews(DependencyObject obj, SubViewCollection value)
		{
			obj.SetValue(View.SubViewsProperty, value);
		}
		
		/// <summary>
		/// Used in place of a null collection in UpdateSubViews, so the queries there need no null
		/// checks.
		/// </summary>
		private static readonly SubView[] m_EmptyAssociations = new SubView[0];
		
		private static void OnSubViewsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var oldAssociations = (SubViewCollection)e.OldValue;
			var newAssociations = (SubViewCollection)e.NewValue;
			
			if (oldAssociations != null)
			{
				// The token holds the only references to the handlers added earlier. If it is
				// missing, nothing is detached here and a warning is logged.
				var injectionToken = GetInjectionToken(obj);
				if (injectionToken != null)
				{
					foreach (SubView association in oldAssociations)
						association.ChangedInternal -= injectionToken.PropertyChangedCallback;
					oldAssociations.CollectionChanged -= injectionToken.CollectionChangedCallback;
				}
				else
				{
					LogManager.GetLog(typeof(View)).Warn("Unable to retrieve injection token for view {0} while updating sub-views", obj.GetType());	
				}
			}

			UpdateSubViews(obj, oldAssociations, newAssociations);
			
			if (newAssociations != null)
			{
				// Runs when a single SubView reports a change. If its Property changed, the old
				// path is first reset to UnInjectValue so the view does not stay on the old path,
				// and then the sub-view is injected at its current path.
				DependencyPropertyChangedEventHandler propertyChangedCallback = delegate(object sender, DependencyPropertyChangedEventArgs args)
				{
					if (args.Property == SubView.PropertyProperty)
						View.UnInjectSubView(obj, (PropertyPath)args.OldValue, ((SubView)sender).UnInjectValue);
					View.InjectSubView(obj, (SubView)sender);
				};
				
				// Handlers are removed before un-injecting and added after injecting. A removed
				// sub-view then no longer drives the host, and a new one is already injected when
				// its first change arrives.
				NotifyCollectionChangedEventHandler collectionChangedCallback = delegate(object sender, NotifyCollectionChangedEventArgs args)
				{
					if (args.OldItems != null)
						foreach (var item in args.OldItems)
						{
							var subView = (SubView) item;
							subView.ChangedInternal -= propertyChangedCallback;
							View.UnInjectSubView(obj, subView.Property, subView.UnInjectValue);
						}

					if (args.NewItems != null)
						foreach (var item in args.NewItems)
						{
							var subView = (SubView) item;
							View.InjectSubView(obj, subView);
							subView.ChangedInternal += propertyChangedCallback;
						}
				};
				
				// The token is stored before the handlers are attached, so a later SubViews change
				// can find them.
				SetInjectionToken(obj, new InjectionToken(collectionChangedCallback, propertyChangedCallback));
				foreach (SubView association2 in newAssociations)
					association2.ChangedInternal += propertyChangedCallback;
				newAssociations.CollectionChanged += collectionChangedCallback;
			}
			else
			{
				SetInjectionToken(obj, null);
			}
		}

		private class InjectionToken
        {
            public readonly NotifyCollectionChangedEventHandler CollectionChangedCallback;
            public readonly DependencyPropertyChangedEventHandler PropertyChangedCallback;

            public InjectionToken(NotifyCollectionChangedEventHandler collectionChangedCallback, DependencyPropertyChangedEventHandler propertyChangedCallback)
            {
                this.CollectionChangedCallback = collectionChangedCallback;
                this.PropertyChangedCallback = propertyChangedCallback;
            }
        }
		
		/// <summary>
		/// An old sub-view is un-injected only if no new sub-view has an equal Property; a reused
		/// path is simply overwritten by the injection that follows. For example, old targets on
		/// the same Content path object and on Header, with a new target on that Content path,
		/// un-inject only Header.
		/// </summary>
		private static void UpdateSubViews(DependencyObject view, IEnumerable<SubView> oldAssociations, IEnumerable<SubView> newAssociations)
		{
			if (oldAssociations == null)
				oldAssociations = View.m_EmptyAssociations;
			if (newAssociations == null)
				newAssociations = View.m_EmptyAssociations;
			foreach (SubView oldAssociation in
				from oldAssociation in oldAssociations
				where !(from a in newAssociations
				        select a.Property).Contains(oldAssociation.Property)
				select oldAssociation)
			{
				View.UnInjectSubView(view, oldAssociation.Property, oldAssociation.UnInjectValue);
			}
			foreach (SubView association in newAssociations)
				View.InjectSubView(view, association);
		}
		
		/// <summary>
		/// A null model writes FallbackValue. Any exception from locating, binding or setting is
		/// caught, and FallbackValue is written instead.
		/// </summary>
		private static void InjectSubView(DependencyObject view, SubView association)
		{
			try
			{
				object associationModel = association.Model;
				if (associationModel != null)
				{
					object associationContext = association.Context;
					DependencyObject item = ViewLocator.LocateForModel(associationModel, view, associationContext);
					ViewModelBinder.Bind(associationModel, item, associationContext);
					view.SetValue(association.Property, item);
				}
				else
				{
					view.SetValue(association.Property, association.FallbackValue);
				}
			}
			catch
			{
				view.SetValue(association.Property, association.FallbackValue);
			}
		}
		
		private static void UnInjectSubView(DependencyObject targetElement, PropertyPath propertyPath, object uninjectValue)
        {
            targetElement.SetValue(propertyPath, uninjectValue);
        }
	}
}
