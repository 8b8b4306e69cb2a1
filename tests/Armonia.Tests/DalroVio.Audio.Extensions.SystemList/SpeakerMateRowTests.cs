using System.ComponentModel;
using System.Reflection;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities.Firmware;
using Xunit;

namespace Armonia.Tests.SystemList;

public class SpeakerMateRowTests
{
    public class Fake : DispatchProxy
    {
        public Dictionary<string, object> Values = new();
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name.StartsWith("add_") || method.Name.StartsWith("remove_")) return null;
            return Values.TryGetValue(method.Name, out var v) ? v : null;
        }
    }

    private static (ISpeakerMate mate, Fake state) Mate(bool lost = false, bool updating = false)
    {
        var model = DispatchProxy.Create<ISpeakerMateModel, Fake>();
        ((Fake)(object)model).Values["get_Name"] = "SpeakerMate";
        var amp = DispatchProxy.Create<ICanSupportSpeakerMate, Fake>();
        ((Fake)(object)amp).Values["get_Name"] = "Amp";
        var channel = DispatchProxy.Create<ISpeakerable, Fake>();
        ((Fake)(object)channel).Values["get_GlobalIndex"] = 0;
        var mate = DispatchProxy.Create<ISpeakerMate, Fake>();
        var state = (Fake)(object)mate;
        state.Values["get_Model"] = model;
        state.Values["get_Amplifier"] = amp;
        state.Values["get_Channel"] = channel;
        state.Values["get_IsLost"] = lost;
        state.Values["get_IsUpdating"] = updating;
        state.Values["get_UpdateProgress"] = 42.37;
        state.Values["get_FirmwareVersion"] = new FirmwareVersion(1, 2, 3);
        state.Values["get_Name"] = "Mate 1";
        state.Values["get_Id"] = 255u;
        state.Values["get_SpeakerSerialNumber"] = "";
        state.Values["get_SerialNumber"] = " ";
        return (mate, state);
    }

    // Speaker-mate rows: a SpeakerMate row reads its name, connection, firmware text and serial
    // from the mate; a lost or updating mate cannot be selected for a firmware update.
    [Fact]
    public void MateRow_ShowsTheMatesState_AndALostMateIsNotUpdatable()
    {
        var (mate, _) = Mate(lost: true);
        var row = new SystemListSpeakerMateWrapper(mate);
        row.InitializeWrapper();

        Assert.Equal(("Mate 1", false, false, "FF"), (row.Name, row.IsConnected, row.CanBeUpdated, row.Serial));
        Assert.Equal(("SpeakerMate", "Amp - CH1"), (row.ModelName, row.CommunicationAddress.ToString()));
    }

    [Fact]
    public void UpdatingMate_ShowsItsProgress_AndFollowsTheMatesChanges()
    {
        var (mate, state) = Mate(updating: true);
        var row = new SystemListSpeakerMateWrapper(mate);
        row.InitializeWrapper();
        Assert.Equal(("Updating 42.4%", false, true), (row.FirmwareVersion, row.CanBeUpdated, row.IsConnected));

        state.Values["get_SerialNumber"] = "SN-7";
        row.InitializeWrapper();
        Assert.Equal("SN-7", row.Serial);
    }
}
