/*
 * Builds the operator view's toolbox. AddToolBoxItems appends fourteen entries, each made by
 * ToolItemCreator from a localization text key, a tool type and a pack URI for an icon compiled
 * into this assembly. ToolItemCreator resolves a toolbox view and a ToolItem context from the
 * Caliburn.Micro IoC container, fills the context and attaches it as the view's DataContext.
 * RegisterGenericTools separately pairs each view class with a tool type in CustomToolsFactory,
 * and those types are the same ones passed as toolType when the entries are added. The class has
 * no fields, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels;

public class ToolBoxItemsGenerator
{
    /// <summary>
    /// Entries are appended in the order of these calls and nothing is cleared first, so anything
    /// already in itemsList stays ahead of them.
    /// </summary>
    public static void AddToolBoxItems(ICollection<Views.ToolItem> itemsList)
    {
        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.MuteButtonText,
                typeof(MuteTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Mute_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.PolarityButtonText,
                typeof(PolarityTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Polarity_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.SysStandbyButtonText,
                typeof(SystemStandbyTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Standby_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.FaderButtonText,
                typeof(FaderTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Fade_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.DelayButtonText,
                typeof(DelayTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Delay_32.png")));

        // Gain takes its label key from the shared AudioCommonTextKeys rather than from
        // TextKeysOperatorView.
        itemsList.Add(
            ToolItemCreator(
                DalroVio.Audio.Common.Localization.AudioCommonTextKeys
                    .Gain,
                typeof(GainTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Gain_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.VuMeterButtonText,
                typeof(VuMeterTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "VuMeter_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.LedButtonText,
                typeof(LedTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Led_32.png")));

        // The group LED entry reuses Led_32.png, so it shows the same icon as the single LED
        // entry.
        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.GroupLedButtonText,
                typeof(GroupLedTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Led_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.MagnifierButtonText,
                typeof(MagnifierTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "Magnifier_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.SceneRecallButtonText,
                typeof(SceneRecallTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "SceneRecall_32.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.ImageButtonText,
                typeof(ImageTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "AddImage.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.NoteButtonText,
                typeof(NoteTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "AddNote.png")));

        itemsList.Add(
            ToolItemCreator(
                TextKeysOperatorView.AdvancedGroupText,
                typeof(AdvancedGroupTool),
                new Uri(
                    "pack://application:,,,/"
                    + typeof(ToolBoxItemsGenerator).Assembly.GetName().Name
                    + ";component/"
                    + "Resources/"
                    + "AdvGroupTool.png")));
    }

    /// <summary>
    /// Pairs each view class with a tool type in CustomToolsFactory. The second generic argument is
    /// the same unqualified type that AddToolBoxItems stores as an entry's Parameter, although the
    /// two methods list the tools in different orders.
    /// </summary>
    public static void RegisterGenericTools()
    {
        // Custom tools
        CustomToolsFactory.RegisterGenericTool<Views.MuteTool, MuteTool>();
        CustomToolsFactory.RegisterGenericTool<Views.PolarityTool, PolarityTool>();
        CustomToolsFactory.RegisterGenericTool<Views.SystemStandbyTool,
            SystemStandbyTool>();
        CustomToolsFactory.RegisterGenericTool<Views.FaderTool, FaderTool>();
        CustomToolsFactory.RegisterGenericTool<Views.GainTool, GainTool>();
        CustomToolsFactory.RegisterGenericTool<Views.DelayTool, DelayTool>();
        // LedTool and GroupLedTool both register Views.BaseLedTool as their view, so the two tools
        // share one view class.
        CustomToolsFactory.RegisterGenericTool<Views.BaseLedTool, LedTool>();
        CustomToolsFactory.RegisterGenericTool<Views.BaseLedTool, GroupLedTool>();
        CustomToolsFactory.RegisterGenericTool<Views.MagnifierTool, MagnifierTool>();
        CustomToolsFactory.RegisterGenericTool<Views.VuMeterTool, VuMeterTool>();
        CustomToolsFactory.RegisterGenericTool<Views.SceneRecallTool,
            SceneRecallTool>();
        CustomToolsFactory.RegisterGenericTool<Views.ImageTool, ImageTool>();
        CustomToolsFactory.RegisterGenericTool<Views.NoteTool, NoteTool>();
        CustomToolsFactory.RegisterGenericTool<Views.AdvancedGroupTool,
            AdvancedGroupTool>();
    }

    /// <summary>
    /// Returns a view whose DataContext is a ToolItem holding toolType as Parameter and imageUri as
    /// ImageUri, with its DisplayName set from displayNameKey.
    /// </summary>
    public static Views.ToolItem ToolItemCreator(
        DalroVio.Globalization.TextKey displayNameKey,
        Type toolType, Uri imageUri)
    {
        // ViewModels.ToolItem is exported with the NonShared creation policy, so when it is
        // resolved through MEF each Get creates a new context and no two entries share one.
        Views.ToolItem toolBoxTool = Caliburn.Micro.IoC.Get<Views.ToolItem>();
        ViewModels.ToolItem toolBoxItemContext =
            Caliburn.Micro.IoC.Get<ToolItem>();

        // ImageUri and Parameter are plain auto-properties that raise no change notification. They
        // are therefore filled before the context becomes the DataContext, so bindings see the
        // final values when they first evaluate.
        toolBoxItemContext.Parameter = toolType;
        toolBoxItemContext.ImageUri = imageUri;

        toolBoxTool.DataContext = toolBoxItemContext;

        // DisplayName is set through SetLocalized from the key instead of from a literal string.
        toolBoxItemContext.SetLocalized(x => x.DisplayName, displayNameKey);

        return toolBoxTool;
    }
}
