/*
 * A ribbon item that holds its own child items in a bindable collection and passes that collection
 * to the SyncParent extension when it is constructed. Both GetChildren implementations enumerate
 * the same Items, the non-generic one through a virtual method that subclasses can override.
 * Layout raises a change notification only when its value actually changes. The parent may only be
 * a ribbon group or another item container.
 */
namespace Armonia.UI.ViewModels.Ribbon
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   using DalroVio.MVVM.Windows.Extensions;
   using Armonia.UI.Ribbon;

   using Caliburn.Micro;

   public class MultiRibbonItem : QuickableRibbonItem, IRibbonItemContainer
   {
      private LayoutVariant m_Layout;

      public BindableCollection<IRibbonItem> Items { get; private set; }

      public LayoutVariant Layout
      {
         get { return m_Layout; }
         set
         {
            if (m_Layout != value)
            {
               m_Layout = value;
               NotifyOfPropertyChange(() => Layout);
            }
         }
      }

      public MultiRibbonItem(Guid? guid = null) : base(guid)
      {
         Items = new BindableCollection<IRibbonItem>();
         // Runs after Items is assigned, so SyncParent receives the live collection rather than
         // null.
         this.SyncParent(Items);
      }

      IEnumerable<IRibbonItem> IParent<IRibbonItem>.GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }

      /// <summary>
      /// Forwards to the protected virtual GetChildren, so an override there also changes what
      /// non-generic callers see.
      /// </summary>
      IEnumerable IParent.GetChildren()
      {
         return GetChildren();
      }

      protected override bool SetParent(object value)
      {
         // A null parent is accepted; any other type throws before the base class records it.
         if ((value != null) && !(value is IRibbonGroup) && !(value is IRibbonItemContainer))
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1} or a {2}", GetType(), typeof(IRibbonGroup), typeof(IRibbonItemContainer)));

         return base.SetParent(value);
      }

      /// <summary>
      /// Lazy enumeration: if Items changes while a caller is still iterating, the collection's
      /// enumerator throws.
      /// </summary>
      protected virtual IEnumerable GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }
   }
}
