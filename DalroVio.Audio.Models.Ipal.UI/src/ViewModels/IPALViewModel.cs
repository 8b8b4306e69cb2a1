/*
 * Presents an IPAL model as a list of tabs: a General tab showing the general details view model,
 * then one tab for each model feature that has a details data template. The tabs are built once a
 * model is assigned, right after GeneralDetails is fetched from it. The busy, initializing and
 * realigning flags are forwarded from the model's property changes. When the screen closes while
 * the channel's safe mode EditableState is true and the advanced view is on, the user is asked
 * whether to set it to false. Disposal releases GeneralDetails and clears the tabs.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows.Extensions;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Armonia.Common.TemplateSelectors;

namespace DalroVio.Audio.Models.Ipal.UI.ViewModels
{
   public class IPALViewModel : BaseEntityViewModel<IPAL.IPAL>, IHaveRootEntity
   {
      public IEntity RootEntity
      {
         get
         {
            return Model;
         }
      }

      public BindableCollection<TabItem> Tabs { get; private set; }

      public GeneralDetailsViewModel GeneralDetails { get; private set; }

      public bool IsBusy
      {
         get { return Model.IsBusy; }
      }

      public bool IsInitializing
      {
         get { return Model.IsInitializing; }
      }

      public bool IsRealigning
      {
         get { return Model.IsRealigning; }
      }

      public IPALViewModel()
      {
         Tabs = new BindableCollection<TabItem>();
      }

      /// <summary>
      /// Only these three flags are re-raised under their own names, so bindings on IsBusy,
      /// IsInitializing and IsRealigning refresh. Other model properties are left to the base
      /// class.
      /// </summary>
      protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         base.OnEntityPropertyChanged(sender, e);

         switch (e.PropertyName)
         {
            case "IsRealigning":
            case "IsInitializing":
            case "IsBusy":
               NotifyOfPropertyChange(e.PropertyName);
               break;
         }
      }

      /// <summary>
      /// Builds the tabs in a fixed order: General first, then the features in Model.Features
      /// order.
      /// </summary>
      private void generateTabs()
      {
         #region General
         var tabGeneral = new TabItem();
         tabGeneral.SetLocalized(HeaderedContentControl.HeaderProperty, AudioCommonTextKeys.General);
         // This view model is the tab's DataContext, so the relative Binding("GeneralDetails")
         // below resolves against it.
         tabGeneral.SetBinding(FrameworkElement.DataContextProperty, this, mode: BindingMode.Default);

         // A MultiBinding with one inner binding lets ViewModelToViewConverter turn the
         // GeneralDetails view model into its view.
         var tabGeneralContent = new MultiBinding();
         tabGeneralContent.Bindings.Add(new Binding("GeneralDetails"));
         tabGeneralContent.Converter = ViewModelToViewConverter.Default;
         tabGeneral.SetBinding(ContentControl.ContentProperty, tabGeneralContent);

         Tabs.Add(tabGeneral);
         #endregion

         #region Features
         // Features for which FeatureDetailsTemplateSelector has no data template get no tab.
         foreach (var feature in Model.Features.Where(FeatureDetailsTemplateSelector.HasDataTemplate))
         {
            var tabFeature = new TabItem();
            tabFeature.SetBinding(FrameworkElement.DataContextProperty, feature, mode: BindingMode.Default);

            // The header and tooltip are looked up by the feature's assembly name, a table name
            // taken from its factory, and a key built from the feature with the Name or
            // Description suffix.
            tabFeature.SetLocalized(HeaderedContentControl.HeaderProperty,
                                      feature.GetType().Assembly.GetName().Name,
                                      Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                                      Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name));

            tabFeature.SetLocalized(FrameworkElement.ToolTipProperty,
                                      feature.GetType().Assembly.GetName().Name,
                                      Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                                      Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Description));

            // The content is the feature itself, and the template selector chooses the view that
            // renders it.
            tabFeature.SetBinding(ContentControl.ContentProperty, feature, mode: BindingMode.Default);
            tabFeature.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;

            Tabs.Add(tabFeature);
         }
         #endregion
      }

      /// <summary>
      /// The prompt appears only on a real close, not a plain deactivation, and only when safe
      /// mode's EditableState is true and the advanced view is enabled. Answering No leaves safe
      /// mode unchanged.
      /// </summary>
      protected override void OnDeactivate(bool close)
      {
         if (close && Model.Channel.SafeMode.EditableState)
         {
            if (GeneralDetails.IsAdvancedViewEnabled)
            {
               var caption = LocalizationManager.GetResource(TextKeysIpal.AskForDisableSafeModeTitle);
               var message = LocalizationManager.GetResource(TextKeysIpal.AskForDisableSafeModeMessage);

               // The message box has no owner and defaults to Yes.
               var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, (object)null);

               if (result == MessageBoxResult.Yes)
               {
                  Model.Channel.SafeMode.EditableState = false;
               }
            }
         }

         base.OnDeactivate(close);
      }

      protected override void DisposeManagedResources()
      {
         GeneralDetails.Dispose();
         base.DisposeManagedResources();
      }

      protected override void DisposeUiThreadResources()
      {
         Tabs.Clear();
         base.DisposeUiThreadResources();
      }

      protected override void OnModelAssigned()
      {
         base.OnModelAssigned();

         // GeneralDetails is fetched before the tabs are built. It raises no change notification,
         // so the General tab's binding sees only the value set here. OnDeactivate and
         // DisposeManagedResources also read it.
         GeneralDetails = Model.GetViewModel<GeneralDetailsViewModel>();
         generateTabs();
      }
   }
}
