/*
 * The ribbon is a conductor whose sections are its Items, and only one section is active at a
 * time. The constructor adopts the given menu as a child and passes the sections collection to
 * SyncParent. The parent is limited to a shell, which the Parent getter's cast relies on. ImageUri
 * and IsMinimized raise change notifications only when their values change.
 */
namespace Armonia.UI.ViewModels.Ribbon
{
   using System;

   using Armonia.UI.Menu;
   using Armonia.UI.Ribbon;
   using Armonia.UI.Shell;

   using Caliburn.Micro;

   using DalroVio.MVVM;
   using DalroVio.MVVM.Windows;
   using DalroVio.MVVM.Windows.Extensions;

   public class Ribbon : LocalizableConductor<IRibbonSection>.Collection.OneActive, IRibbon, IChild<IShell>
   {
      private Uri m_ImageUri;
      private bool m_IsMinimized;

      public BindableCollection<IRibbonSection> Sections
      {
         get { return Items; }
      }

      public IMenu Menu { get; private set; }

      new public IShell Parent
      {
         // The cast relies on SetParent admitting only an IShell or null.
         get { return (IShell)base.GetParent(); }
         set { SetParent(value); }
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

      public bool IsMinimized
      {
         get { return m_IsMinimized; }
         set
         {
            if (m_IsMinimized != value)
            {
               m_IsMinimized = value;
               NotifyOfPropertyChange(() => IsMinimized);
            }
         }
      }

      public Ribbon(IMenu menu)
      {
         Menu = menu;

         // A null menu is stored as given, and no parent is assigned to it.
         if (menu != null)
         {
            menu.Parent = this;
         }

         // Items is the conductor's own collection, the same one Sections returns.
         this.SyncParent(Items);
      }

      protected override bool SetParent(object value)
      {
         // Null is allowed, to detach the ribbon; any non-shell parent throws.
         if ((value != null) && !(value is IShell))
            throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IShell)));

         return base.SetParent(value);
      }
   }
}
