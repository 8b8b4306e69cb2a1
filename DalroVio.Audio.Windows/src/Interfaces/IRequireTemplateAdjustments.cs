/*
 * Declares entities that get a call after a template operation, with a status and a
 * string-to-string map of GUIDs.
 */
using DalroVio.Entities;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Interfaces
{
    public interface IRequireTemplateAdjustments: IEntity
    {
        void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap);
    }
}
