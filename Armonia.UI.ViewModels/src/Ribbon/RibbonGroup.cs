/*
 * A ribbon group that belongs to a section and holds ribbon items. Its identity is a Guid that is
 * fixed at construction, and its Priority raises a change notification when it is replaced. The
 * generic and non-generic GetChildren both enumerate Items; the non-generic one goes through an
 * overridable method. Parents are restricted to ribbon sections.
 */
namespace Armonia.UI.ViewModels.Ribbon
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   using Armonia.UI.Ribbon;

   using Caliburn.Micro;

   using DalroVio.MVVM;
   using DalroVio.MVVM.Windows;
   using DalroVio.MVVM.Windows.Extensions;

   public class RibbonGroup : LocalizableChild, IRibbonGroup
   {
      private IComparable m_Priority;

      public BindableCollection<IRibbonItem> Items { get; private set; }

      public IRibbonSection Parent
      {
         get { return (IRibbonSection)base.GetParent(); }
         set { SetParent(value); }
      }

      public Guid Guid { get; private set; }

      public IComparable Priority
      {
         get { return m_Priority; }
         set
         {
            // This compares references, so boxed values such as a new boxed 5 replacing a boxed 5
            // still count as a change and raise a notification.
            if (m_Priority != value)
            {
               m_Priority = value;
               NotifyOfPropertyChange(() => Priority);
            }
         }
      }

      public RibbonGroup(Guid? guid = null)
      {
         // new RibbonGroup() receives a fresh id, while passing the same Guid to two groups gives
         // them equal ids.
         Guid = guid ?? Guid.NewGuid();
         Items = new BindableCollection<IRibbonItem>();

         this.SyncParent(Items);
      }

      IEnumerable IParent.GetChildren()
      {
         // Routes to the virtual GetChildren, so subclasses can alter this result.
         return GetChildren();
      }

      IEnumerable<IRibbonItem> IParent<IRibbonItem>.GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }

      protected virtual IEnumerable GetChildren()
      {
         foreach (var item in Items)
            yield return item;
      }

      protected override bool SetParent(object value)
      {
         // Only null or an IRibbonSection is accepted, and the check runs before the base stores
         // the value.
         if ((value != null) && !(value is IRibbonSection))
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IRibbonSection)));

         return base.SetParent(value);
      }
   }
}
