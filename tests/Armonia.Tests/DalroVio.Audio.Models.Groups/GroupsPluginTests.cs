using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Models.Plugins;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Utilities;
using DalroVio.Windows.Grouping;
using Xunit;

namespace Armonia.Tests.Groups;

// The groups plug-in's models create the group entities, and an advanced group's
// equalizer and members follow the group's rules.
[Collection("Caliburn IoC")]
public class GroupsPluginTests
{
    // The host's custom-curve library, which every equalizer's response generator asks for.
    [Export(typeof(IProvideCustomCurves))]
    public class Curves : IProvideCustomCurves
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
        public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
        public ICustomCurve SelectedCustomCurve => null;
        public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; } = new();
        public string LastSelectedEqId { get; set; }
        public bool IsEqInteractionEnabled { get; set; }
        public string EqInteractionDisabledReason { get; set; }
        public void AddCustomCurve(ICustomCurve curve) { }
        public void RemoveCustomCurve(ICustomCurve curve) { }
        public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { }
        public void SelectCustomCurve(ICustomCurve curve) { }
        public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectCustomCurve(ICustomCurve curve) { }
        public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
        public void DeselectAllCustomCurves() { }
    }

    public GroupsPluginTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Curves)) });

    private sealed class Member : IGroupable
    {
        public Member() => Groups = new GroupCollection(this);
        public GroupCollection Groups { get; }
        public bool CanBeGroupedBy(IGroup group) => true;
        public string AmplifierName => "amp";
        public Guid AmplifierGuid => Guid.Empty;
        public int Index => 0;
    }

    private sealed class PolarityMember : IGroupable, ISupportGroupPolarity
    {
        public PolarityMember() => Groups = new GroupCollection(this);
        public GroupCollection Groups { get; }
        public bool CanBeGroupedBy(IGroup group) => true;
        public string AmplifierName => "amp";
        public Guid AmplifierGuid => Guid.Empty;
        public int Index => 0;
    }

    private static AdvancedGroup NewAdvancedGroup() =>
        (AdvancedGroup)GroupsPlugin.GroupModels.OfType<IGroupModel>().Single(m => m.GroupType == GroupModelType.AdvancedGroup).CreateEntity(Guid.NewGuid());

    [Fact]
    public void PluginModelsCreateTheirGroups()
    {
        var models = GroupsPlugin.GroupModels.OfType<IGroupModel>().ToList();
        Assert.Equal(new[] { GroupModelType.BasicGroup, GroupModelType.AdvancedGroup, GroupModelType.ArrayGroup }, models.Select(m => m.GroupType));
        Assert.Equal(3, models.Select(m => m.UniqueId).Distinct().Count());

        Assert.IsType<BasicGroup>(models[0].CreateEntity(Guid.NewGuid()));
        var advanced = Assert.IsType<AdvancedGroup>(models[1].CreateEntity(Guid.NewGuid()));
        Assert.IsType<ArrayGroup>(models[2].CreateEntity(Guid.NewGuid()));

        // The advanced group's equalizer belongs to it, and its gain takes the advanced model's
        // input-equalizer limits (asked by descriptor, kept under the enum id).
        Assert.Same(advanced, advanced.Equalizer.Group);
        var gain = Assert.IsType<NumericalChangeableStateDetails>(advanced.Equalizer.Gain.StateDetails);
        Assert.Equal(-40, gain.Minimum);
        Assert.Equal(15, gain.Maximum);
        Assert.Same(advanced.Equalizer.Delay, advanced.ProvideDelay);
    }

    [Fact]
    public void AdvancedGroupManagesPolarityOnlyWhileEveryMemberFollowsIt()
    {
        var group = NewAdvancedGroup();
        Assert.True(group.CanManagePolarity);

        var plain = new Member();
        Assert.True(group.Members.TryAdd(plain));
        Assert.False(group.CanManagePolarity);

        // While the group polarity is set, a member that cannot follow it is refused.
        group.Polarity.EditableState = true;
        Assert.False(group.CanGroup(new Member(), out var error));
        Assert.Equal(CanGroupErrors.Polarity, error);
        Assert.False(group.Members.TryAdd(new Member()));
        Assert.True(group.Members.TryAdd(new PolarityMember()));

        group.Members.Remove(plain);
        Assert.True(group.CanManagePolarity);
        Assert.Empty(plain.Groups);
    }
}
