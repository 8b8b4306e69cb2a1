using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using Xunit;

namespace Armonia.Tests.MvvmWindows.Models
{
    public class Speaker : IViewModelable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void Rename() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
    }

    public class ActiveSpeaker : Speaker { }

    public class SpeakerViewModel : BaseLocalizableScreenViewModel
    {
        public SpeakerViewModel(ConductorTests.Dialog dialog) => Dialog = dialog;
        public ConductorTests.Dialog Dialog { get; }
    }
}

namespace Armonia.Tests.MvvmWindows.Models.Details
{
    public class SpeakerViewModel { }
}

namespace Armonia.Tests.MvvmWindows
{
    [Collection("Caliburn IoC")]
    public class ViewModelTests
    {
        [Theory]
        [InlineData(typeof(Models.Speaker), null, typeof(Models.SpeakerViewModel))]
        [InlineData(typeof(Models.ActiveSpeaker), null, typeof(Models.SpeakerViewModel))]
        [InlineData(typeof(Models.Speaker), "Details", typeof(Models.Details.SpeakerViewModel))]
        [InlineData(typeof(ViewModelTests), null, null)]
        public void ViewModelBuilder_FindsTheViewModelByNameAlongTheBaseTypes(Type modelType, string context, Type expected)
        {
            if (!AssemblySource.Instance.Contains(typeof(ViewModelTests).Assembly))
                AssemblySource.Instance.Add(typeof(ViewModelTests).Assembly);
            var dialog = new ConductorTests.Dialog();
            IoC.GetInstance = (type, key) => type == typeof(ConductorTests.Dialog) ? dialog : null;

            var viewModel = ViewModelBuilder.CreateFromType(modelType, context);

            Assert.Equal(expected, viewModel?.GetType());
            if (viewModel is Models.SpeakerViewModel speakerViewModel)
                Assert.Same(dialog, speakerViewModel.Dialog);
        }

        [Fact]
        public void ScreenViewModel_TakesItsModelOnceAndForwardsItsChangesUntilDisposed()
        {
            var viewModel = new Models.SpeakerViewModel(null);
            var notices = new List<string>();
            viewModel.PropertyChanged += (s, e) => notices.Add(e.PropertyName);
            Models.Speaker first = new(), second = new();

            viewModel.Model = first;
            viewModel.Model = second;
            Assert.Same(first, viewModel.Model);
            Assert.Equal(-1, viewModel.GlobalIndex);

            first.Rename();
            second.Rename();
            Assert.Equal(new[] { "Name" }, notices);

            viewModel.Dispose();
            first.Rename();
            Assert.Single(notices);
        }
    }
}
