/*
 * Drives a tabbed options window for an IPAL model, with General, Advanced and Physical speaker
 * tabs whose view models come from the model's channel. The Advanced and Physical speaker tabs are
 * visible only while the locking manager grants the Owner access level, and OnPasswordUnlock
 * re-raises those checks. Ok applies pending changes and then closes the enclosing overlay. Cancel
 * closes it and resets the three tabs. Apply acts only when some tab reports changes, and it first
 * sets the channel's safe mode EditableState to true.
 */
using IViewModelCanApply = DalroVio.Audio.Common.ViewModels.IViewModelCanApply;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.Controls;
using DalroVio.Controls.Decorators;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class OptionsWindowViewModel : BaseEntityViewModel<IPAL.IPAL>, IViewModelCanApply
   {
      private TabItem m_selectedTabItem;
      /// <summary>
      /// Both tabs require the Owner level, as tested by CheckAccessLevel in the two properties
      /// below.
      /// </summary>
      private const IPAL.IPALLockingManager.AccessLevel MIN_ADV_OPT_ACCESS_LEVEL =  IPAL.IPALLockingManager.AccessLevel.Owner,
                                                        MIN_PHYS_SPK_ACCESS_LEVEL = IPAL.IPALLockingManager.AccessLevel.Owner; 

      #region Properties
      public AdvancedOptionsViewModel AdvancedOptions { get; private set; }
      public GeneralOptionsViewModel GeneralOptions { get; private set; }
      /// <summary>
      /// Computed on every read; bindings are refreshed only when OnPasswordUnlock raises the
      /// change.
      /// </summary>
      public bool IsAdvancedOptionEnabled
      {
         get
         {
            return IPAL.IPALLockingManager.Istance.CheckAccessLevel(Model, MIN_ADV_OPT_ACCESS_LEVEL); 
         }
      }
      public bool IsPhysicalSpeakerEnabled
      {
         get
         {
            return IPAL.IPALLockingManager.Istance.CheckAccessLevel(Model, MIN_PHYS_SPK_ACCESS_LEVEL); 
         }
      }
      public PhysicalSpeakerViewModel PhysicalSpeaker { get; private set; }
      public SafetyAttenuationViewModel SafetyAttenuation { get; private set; }
      public TabItem SelectedTabItem
      {
         get
         {
            return m_selectedTabItem;
         }
         set
         {
            if (m_selectedTabItem == value)
               return;
            m_selectedTabItem = value;
            NotifyOfPropertyChange("SelectedTabItem"); 
         }
      }
      public BindableCollection<TabItem> Tabs { get; }
      #endregion

      public OptionsWindowViewModel()
      {
         Tabs = new BindableCollection<TabItem>();
      }

      private TabItem addTab(string propertyName, TextKey headerTextKey)
      {
         return addTab(propertyName, headerTextKey.LocalizationSource, headerTextKey.Key);
      }

      /// <summary>
      /// Each tab is bound to this view model and turns the named property into a view through
      /// ViewModelToViewConverter. The name must match a property here, for example
      /// "GeneralOptions".
      /// </summary>
      private TabItem addTab(string propertyName, LocalizationSource headerSource, string headerKey)
      {
         var tab = new TabItem();
         tab.SetLocalized(HeaderedContentControl.HeaderProperty, headerSource, headerKey);
         tab.SetBinding(FrameworkElement.DataContextProperty, this, mode: BindingMode.Default);

         var content = new MultiBinding();
         content.Bindings.Add(new Binding(propertyName));
         content.Converter = ViewModelToViewConverter.Default;
         tab.SetBinding(ContentControl.ContentProperty, content);

         this.Tabs.Add(tab);

         return tab;
      }

      protected override void DisposeManagedResources()
      {
         // All four child view models are created in OnModelAssigned, so disposal expects a model
         // to have been assigned.
         SafetyAttenuation.Dispose();
         GeneralOptions.Dispose();
         AdvancedOptions.Dispose();
         PhysicalSpeaker.Dispose();
         base.DisposeManagedResources();
      }

      protected override void OnModelAssigned()
      {
         base.OnModelAssigned();

         // SafetyAttenuation is created but gets no tab here.
         SafetyAttenuation = new SafetyAttenuationViewModel()
         {
            Model = Model.Channel.SafeMode,
         };

         GeneralOptions = Model.Channel.GetViewModel<GeneralOptionsViewModel>();
         addTab("GeneralOptions", AudioCommonTextKeys.General);
         // General is the first tab added, so Tabs[0] selects it.
         SelectedTabItem = this.Tabs[0];

         AdvancedOptions = Model.Channel.GetViewModel<AdvancedOptionsViewModel>();
         var tabAdvancedOptions = addTab("AdvancedOptions", TextKeysIpal.Advanced);
         // Visibility follows IsAdvancedOptionEnabled through a boolean-to-visibility converter,
         // so the tab is hidden while Owner access is not granted.
         tabAdvancedOptions.SetBinding(FrameworkElement.VisibilityProperty, new Binding("IsAdvancedOptionEnabled") { Converter = DalroVio.Controls.Converters.VisibilityToBooleanConverter.DefaultBooleanToVisibility });
         PhysicalSpeaker = Model.Channel.PhysicalSpeaker.GetViewModel<PhysicalSpeakerViewModel>();
         var tabPhysicalSpeaker = addTab("PhysicalSpeaker", TextKeysIpal.PhysicalSpeaker);
         tabPhysicalSpeaker.SetBinding(FrameworkElement.VisibilityProperty, new Binding("IsPhysicalSpeakerEnabled") { Converter = DalroVio.Controls.Converters.VisibilityToBooleanConverter.DefaultBooleanToVisibility });
      }

      /// <summary>
      /// Does nothing unless source is a UIElement inside an OverlayWindow. In that case it hides
      /// the overlay and resets the tabs, which discards unapplied edits.
      /// </summary>
      public void Cancel(object source)
      {
         var element = source as UIElement;
         if (element == null)
            return;

         var overlay = element.FindParent<OverlayWindow>();
         if (overlay == null)
            return;

         Overlay.HideOverlay.Execute(overlay, overlay);
         Reset();
      }

      /// <summary>
      /// Apply runs first, so Cancel's Reset happens only after changes are written. If source is
      /// not inside an overlay, the changes are still applied but the window stays open.
      /// </summary>
      public void Ok(object source)
      {
         Apply();
         Cancel(source);
      }

      /// <summary>
      /// Call after an unlock so the two access-gated tabs re-evaluate their visibility.
      /// </summary>
      public void OnPasswordUnlock()
      {
         NotifyOfPropertyChange(() => IsAdvancedOptionEnabled);
         NotifyOfPropertyChange(() => IsPhysicalSpeakerEnabled);
      }

      /// <summary>
      /// SafetyAttenuation is not reset here.
      /// </summary>
      public void Reset()
      {
         GeneralOptions.Reset();
         AdvancedOptions.Reset();
         PhysicalSpeaker.Reset();
      }

      public void Apply()
      {
         if (!ShouldApply())
            return;

         // Set before any tab applies its changes.
         Model.Channel.SafeMode.EditableState = true;

         GeneralOptions.Apply();
         AdvancedOptions.Apply();
         PhysicalSpeaker.Apply();
      }

      /// <summary>
      /// Short-circuits: when GeneralOptions has changes, the other two are not asked.
      /// </summary>
      public bool ShouldApply()
      {
         return GeneralOptions.ShouldApply() ||
                AdvancedOptions.ShouldApply() ||
                PhysicalSpeaker.ShouldApply();
      }
   }
}
