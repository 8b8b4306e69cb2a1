using System.Collections.ObjectModel;
using System.Globalization;
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using Xunit;

namespace Armonia.Tests.MvvmWindows
{
    [Collection("Caliburn IoC")]
    public class LocalizableScreenTests
    {
        public class TitledScreen : LocalizableScreen
        {
            public string Title { get; set; }
            public string ReadOnlyTitle => Title;
            public int Changes { get; set; }
            protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) => Changes++;
        }

        internal sealed class CultureHost : ICultureHost
        {
            private CultureInfo m_culture = CultureInfo.InvariantCulture;
            public event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged;
            public CultureInfo Culture
            {
                get => m_culture;
                set { var old = m_culture; m_culture = value; CultureChanged?.Invoke(this, new ValueChangedEventArgs<CultureInfo>(old, value)); }
            }
            public MeasureSystem MeasureSystem { get; set; }
            public ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems => new(new List<MeasureSystem>());
            public CultureInfo DefaultCulture => CultureInfo.InvariantCulture;
        }

        [Fact]
        public void LocalizedProperty_FollowsTheCultureHostUntilUnset()
        {
            var host = new CultureHost();
            IoC.GetInstance = (type, key) => type == typeof(ICultureHost) ? host : null;
            var screen = new TitledScreen();

            screen.SetLocalized(x => x.Title, () => "title-" + host.Culture.Name);
            Assert.Equal("title-", screen.Title);
            Assert.True(screen.IsLocalized(x => x.Title));

            host.Culture = new CultureInfo("it-IT");
            Assert.Equal("title-it-IT", screen.Title);
            Assert.Equal(1, screen.Changes);
            Assert.Equal("it-IT", screen.GetCurrentCulture().Name);

            screen.UnsetLocalized(x => x.Title, "fixed");
            host.Culture = new CultureInfo("fr-FR");
            Assert.Equal("fixed", screen.Title);
            Assert.False(screen.IsLocalized(x => x.Title));
        }

        [Fact]
        public void LocalizingAReadOnlyProperty_Throws()
        {
            var screen = new TitledScreen();
            var error = Assert.Throws<System.Reflection.TargetInvocationException>(() => screen.SetLocalized(x => x.ReadOnlyTitle, () => "x"));
            Assert.IsType<InvalidOperationException>(error.InnerException);
            Assert.False(screen.IsLocalized(x => x.ReadOnlyTitle));
        }

        [Fact]
        public void SetDescription_NotifiesOnlyOnChange()
        {
            var screen = new TitledScreen();
            var notices = new List<string>();
            screen.PropertyChanged += (s, e) => notices.Add(e.PropertyName);

            Assert.True(screen.SetDescription("a"));
            Assert.False(screen.SetDescription("a"));
            Assert.Equal(new[] { nameof(LocalizableScreen.Description) }, notices);
        }
    }
}
