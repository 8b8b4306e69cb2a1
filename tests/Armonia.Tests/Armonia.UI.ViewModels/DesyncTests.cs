using Armonia.UI.ViewModels.MessageBox;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class DesyncTests
    {
        // Desync window: each out-of-sync entity gets one action; ticking read or send
        // replaces the other, unticking either leaves none.
        [Fact]
        public void DesyncEntity_ReadAndSendExclusive()
        {
            var w = new DesynchEntityWrapper(null, DesyncAction.None);
            var raised = new List<string>();
            w.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            w.DoRead = true;
            Assert.Equal(DesyncAction.Read, w.WhatToDo);
            w.DoSend = true;
            Assert.Equal((false, true), (w.DoRead, w.DoSend));
            w.DoRead = false;
            Assert.Equal(DesyncAction.None, w.WhatToDo);
            Assert.Equal(9, raised.Count);
        }
    }
}
