/*
 * Shows a dialog for settling differing equalizers. It lists a flat choice plus each distinct
 * equalizer under a display label. On confirmation it either resets every listed equalizer or
 * syncs all the others to the chosen one. A label comes from the speaker that uses the equalizer
 * as a way's main input, or else from parsing its dot-separated unique id. Confirming or
 * cancelling both close the screen, so callers read Canceled to tell which happened.
 */
using Caliburn.Micro;
using Armonia.Workspace.Localization;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using System.Collections.Generic;
using System.Linq;
using System;
using IAudioPluginHost = DalroVio.Audio.Windows.IAudioPluginHost;
using IProvideMainInputEqualizer = DalroVio.Audio.Common.Interfaces.IProvideMainInputEqualizer;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.EqSub
{
  public class EqMissmatchMessageBox : LocalizableScreen
  {
    /// <summary>
    /// This string key shares the dictionary with equalizer objects, and SignalYes finds it by
    /// reference comparison.
    /// </summary>
    const string FLAT = "FLAT_CONST";

    object m_selectedOption;
    public Dictionary<object, string> Options { get; private set; }
    public bool Canceled { get; private set; }
    public object SelectedOption
    {
      get { return m_selectedOption; }
      set
      {
        if (m_selectedOption == value)
          return;

        m_selectedOption = value;
        NotifyOfPropertyChange(() => SelectedOption);
      }
    }

    public EqMissmatchMessageBox(List<IEqualizer> equalizers)
    {
      Options = new Dictionary<object, string>
      {
        { FLAT, LocalizationManager.GetResource<string>(TextKeysWorkspace.Flat) },
      };

      foreach (var equal in equalizers)
      {
        // Duplicate equalizers in the input list are skipped, because Add would otherwise throw.
        if (Options.ContainsKey(equal))
          continue;

        // GetDetailValueName can return null for an id with two or fewer dot-separated parts, and
        // the unique id is shown then.
        Options.Add(equal, (GetDetailValueName(equal) ?? equal.UniqueId ?? string.Empty).Trim());
      }
    }

    private static string getEntityName(string value)
    {
      // Returns the name of the first entity whose unique id matches, or else the raw text
      // unchanged.
      var entity = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.FirstOrDefault(x => x is IProvideUniqueId unique && unique.UniqueId.Equals(value));
      if (entity != null)
        return entity.Name;

      return value;
    }

    public void ButtonCancel()
    {
      // Set before closing, so a caller that checks after close sees the cancel.
      Canceled = true;
      TryClose();
    }

    public static string GetDetailedString(string linkId)
    {
      if (linkId == null)
        return null;

      var names = linkId.Split('.');
      // An id with a leading dot, such as ".abc", splits to ["", "abc"] and shows only the name
      // found for "abc". An id like "x.y.z" gives "\n<name for z> - x y\n".
      if (names[0] == string.Empty)
        return string.Format("\n{0}\n", getEntityName(names.Last()));

      if (names.Length <= 2)
        return null;

      return string.Format("\n{0} - {1} {2}\n", getEntityName(names.Last()), names[0], names[1]);
    }

    public string GetDetailValueName(IEqualizer equalizer)
    {
      // Matches the first speaker that has a way member whose main input equalizer is this very
      // instance.
      var speaker = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISpeaker>().
      FirstOrDefault(x => x.Ways.Select(way => way.Member).OfType<IProvideMainInputEqualizer>().Any(memeber => memeber.MainInputEqualizer == equalizer));

      if (speaker == null)
        return GetDetailedString(equalizer.UniqueId);

      return speaker.Name;
    }

    public void SignalCancel()
    {
      ButtonCancel();
    }

    public void SignalYes()
    {
      if (SelectedOption == null)
        return;

      if (SelectedOption == FLAT)
      {
        foreach (var equalizer in Options.Keys.OfType<IEqualizer>())
        {
          equalizer.Reset();
        }

        TryClose();
        return;
      }

      var selectedEq = SelectedOption as IEqualizer;
      if (selectedEq == null)
        return;

      try
      {
        // A NotImplementedException ends the loop early and is logged, and the finally block still
        // closes the screen.
        foreach (var eq in Options.Keys.OfType<IEqualizer>().Where(x => x != selectedEq))
        {
          eq.Sync(selectedEq, false);
        }
      }
      catch (NotImplementedException NIEx)
      {
        Console.WriteLine(NIEx);
      }
      finally
      {
        TryClose();
      }
    }
  }
}
