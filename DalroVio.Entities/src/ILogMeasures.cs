/*
 * Offers three sequences for logged measures: info as remote string components, descriptions as
 * strings, and the measures themselves as objects.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities
{
    public interface ILogMeasures
    {
        IEnumerable<RemoteComponent<string>> GetLogMeasuresInfo();
        IEnumerable<string> GetLogMeasuresDescriptions();
        IEnumerable<object> GetLogMeasures();
    }
}
