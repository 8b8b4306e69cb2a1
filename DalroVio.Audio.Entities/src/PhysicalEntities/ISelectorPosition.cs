/*
 * A comparable selector position that combines the block, status, view-model, command and
 * localization contracts and adds an IsPatched flag.
 */
using System;
using System.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface ISelectorPosition : IBlock, IComparable, IComponentContainer, IStatusAware, IViewModelable, ICommandsGenerator, 
       IProvideStateDetails, ILocalizedObject, ISupportGlobalIndex, IHaveRootEntity, INotifyPropertyChanged
  {
    bool IsPatched { get; }
  }
}
