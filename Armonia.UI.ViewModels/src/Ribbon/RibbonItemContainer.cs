/*
 * A plain ribbon item that contains child items, which are held in a bindable collection passed to
 * SyncParent at construction. Layout raises change notifications only on real changes. Children
 * are enumerated from Items through both GetChildren forms. A container may sit inside a group or
 * inside another container, so containers can nest.
 */
namespace Armonia.UI.ViewModels.Ribbon
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   using DalroVio.MVVM.Windows.Extensions;
   using Armonia.UI.Ribbon;

   using Caliburn.Micro;

   public class RibbonItemContainer : RibbonItem, IRibbonItemContainer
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

      public RibbonItemContainer(Guid? guid = null) : base(guid)
      {
         Items = new BindableCollection<IRibbonItem>();
         // Items must exist before this call, so the order of these two lines matters.
         this.SyncParent(Items);
      }

      IEnumerable<IRibbonItem> IParent<IRibbonItem>.GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }

      IEnumerable IParent.GetChildren()
      {
         // Delegates to the virtual method below, which subclasses may override.
         return GetChildren();
      }

      protected override bool SetParent(object value)
      {
         // Allowing IRibbonItemContainer permits nesting, for example a container within a
         // container within a group.
         if ((value != null) && !(value is IRibbonGroup) && !(value is IRibbonItemContainer))
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1} or a {2}", GetType(), typeof(IRibbonGroup), typeof(IRibbonItemContainer)));

         return base.SetParent(value);
      }

      protected virtual IEnumerable GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }
   }
}
