namespace Armonia.UI.ViewModels.Ribbon
{
   using System;

   using Armonia.UI.Ribbon;

   using DalroVio.ComponentModel;

   /// <summary>
   /// Ribbon item that can also be shown in the quick access bar, and be one of its default items.
   /// </summary>
   public class QuickableRibbonItem : RibbonItem, ICanBeDefaultQuickItem
   {
      private bool m_IsQuickItem;
      private bool m_IsDefaultQuickItem;
      private IComparable m_QuickItemPriority;

      public event EventHandler<ValueChangedEventArgs<bool>> IsQuickItemChanged;

      public event EventHandler<ValueChangedEventArgs<bool>> IsDefaultQuickItemChanged;

      public bool IsQuickItem
      {
         get { return m_IsQuickItem; }
         set
         {
            if (m_IsQuickItem != value)
            {
               var oldValue = m_IsQuickItem;
               m_IsQuickItem = value;
               NotifyOfPropertyChange(() => IsQuickItem);
               IsQuickItemChanged?.Invoke(this, new ValueChangedEventArgs<bool>(oldValue, value));
            }
         }
      }

      public bool IsDefaultQuickItem
      {
         get { return m_IsDefaultQuickItem; }
         set
         {
            if (m_IsDefaultQuickItem != value)
            {
               var oldValue = m_IsDefaultQuickItem;
               m_IsDefaultQuickItem = value;
               NotifyOfPropertyChange(() => IsDefaultQuickItem);
               IsDefaultQuickItemChanged?.Invoke(this, new ValueChangedEventArgs<bool>(oldValue, value));
            }
         }
      }

      public IComparable QuickItemPriority
      {
         get { return m_QuickItemPriority; }
         set
         {
            if (m_QuickItemPriority != value)
            {
               m_QuickItemPriority = value;
               NotifyOfPropertyChange(() => QuickItemPriority);
            }
         }
      }

      public QuickableRibbonItem(Guid? guid = null) : base(guid)
      {
      }
   }
}
