using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// Register of the SpeakerMate models known to the application, keyed by their unique id: the
  /// plug-ins add their models, and mates read from a project find theirs by the stored id.
  /// </summary>
  public class SpeakerMateModelManager
  {
    private readonly object m_SyncRoot = new object();
    private readonly Dictionary<string, ISpeakerMateModel> m_Models = new Dictionary<string, ISpeakerMateModel>();

    /// <summary>
    /// Adds a model; a model whose unique id is already registered is not added again.
    /// </summary>
    public bool TryAdd(ISpeakerMateModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }

      lock (m_SyncRoot)
      {
        return m_Models.TryAdd(model.UniqueId, model);
      }
    }

    public bool TryGet(string uniqueId, out ISpeakerMateModel model)
    {
      lock (m_SyncRoot)
      {
        model = null;
        return uniqueId != null && m_Models.TryGetValue(uniqueId, out model);
      }
    }
  }
}
