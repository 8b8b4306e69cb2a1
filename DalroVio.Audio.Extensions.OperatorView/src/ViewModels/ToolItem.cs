/*
 * Holds the data behind one toolbox entry, its icon URI and tool type, both filled by
 * ToolBoxItemsGenerator.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels;

[Export]
[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
public class ToolItem : LocalizableChild
{
    public Uri ImageUri { get; set; }

    public Type Parameter { get; set; }
}
