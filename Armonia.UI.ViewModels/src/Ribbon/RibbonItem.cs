namespace Armonia.UI.ViewModels.Ribbon
{
   using System;

   using Armonia.UI;
   using Armonia.UI.Ribbon;

   using DalroVio.MVVM.Interfaces;
   using DalroVio.MVVM.Windows;

   /// <summary>
   /// A single ribbon element with a localizable name and description, an image and a priority.
   /// It sits under a group or an item container.
   /// </summary>
   public class RibbonItem : LocalizableChild, IRibbonItem, IHaveImageResource, IHaveImageSizeHint
   {
      private IComparable m_Priority;
      private Uri m_ImageUri;
      private SizeHint m_ImageSizeHint;

      public Guid Guid { get; private set; }

      public IComparable Priority
      {
         get { return m_Priority; }
         set
         {
            if (m_Priority != value)
            {
               m_Priority = value;
               NotifyOfPropertyChange(() => Priority);
            }
         }
      }

      public Uri ImageUri
      {
         get { return m_ImageUri; }
         set
         {
            if (m_ImageUri != value)
            {
               m_ImageUri = value;
               NotifyOfPropertyChange(() => ImageUri);
            }
         }
      }

      public SizeHint ImageSizeHint
      {
         get { return m_ImageSizeHint; }
         set
         {
            if (m_ImageSizeHint != value)
            {
               m_ImageSizeHint = value;
               NotifyOfPropertyChange(() => ImageSizeHint);
            }
         }
      }

      public RibbonItem(Guid? guid = null)
      {
         Guid = guid ?? Guid.NewGuid();
      }

      /// <summary>
      /// Accepts only a group or an item container as parent; null detaches the item.
      /// </summary>
      protected override bool SetParent(object value)
      {
         if (value != null && !(value is IRibbonGroup) && !(value is IRibbonItemContainer))
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1} or a {2}", GetType(), typeof(IRibbonGroup), typeof(IRibbonItemContainer)));

         return base.SetParent(value);
      }
   }
}
