using System.ComponentModel;
using System.Globalization;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using Xunit;

namespace Armonia.Tests.MvvmWindows
{
    [Collection("Caliburn IoC")]
    public class LocalizableChildTests
    {
        public class Item : LocalizableActivableChild
        {
            public string Title { get; set; }
            public List<string> Calls { get; } = new();
            public CultureInfo Culture => GetCurrentCulture();
            protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) => Calls.Add("culture " + newCulture.Name);
            protected override void OnInitialize() => Calls.Add("init " + IsActive);
            protected override void OnActivate() => Calls.Add("activate " + IsActive);
            protected override bool SetParent(object value) => value is string ? throw new InvalidOperationException() : base.SetParent(value);
        }

        [Fact]
        public void CultureChange_RefreshesLocalizedPropertiesThenCallsTheHook()
        {
            var host = new LocalizableScreenTests.CultureHost();
            IoC.GetInstance = (type, key) => type == typeof(ICultureHost) ? host : null;
            var item = new Item();

            item.SetLocalized(x => x.Title, () => "title-" + host.Culture.Name);
            host.Culture = new CultureInfo("it-IT");

            Assert.Equal("title-it-IT", item.Title);
            Assert.Equal(new[] { "culture it-IT" }, item.Calls);
            Assert.Equal("it-IT", item.Culture.Name);
        }

        [Fact]
        public void Activate_InitializesOnceAndIgnoresASecondCall()
        {
            var item = new Item();
            var events = new List<bool>();
            item.Activated += (s, e) => events.Add(e.WasInitialized);

            item.Activate();
            item.Activate();

            Assert.True(item.IsActive);
            Assert.Equal(new[] { "init False", "activate True" }, item.Calls);
            Assert.Equal(new[] { true }, events);
        }

        [Fact]
        public void Parent_GoesThroughSetParent_AndNotifiesOnlyOnChange()
        {
            var item = new Item();
            var parent = new object();
            var notices = new List<string>();
            item.PropertyChanged += (s, e) => notices.Add(e.PropertyName);

            item.Parent = parent;
            ((IChild)item).Parent = parent;

            Assert.Same(parent, item.Parent);
            Assert.Equal(new[] { nameof(Item.Parent) }, notices);
            Assert.Throws<InvalidOperationException>(() => ((IChild)item).Parent = "not a parent");
            Assert.Same(parent, item.Parent);
        }
    }
}
