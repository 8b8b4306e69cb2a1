using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common.Interfaces;
using DalroVio.ArmoniaProMan.Common.Remote;
using DalroVio.Events;
using DalroVio.UI.ViewModels.Shell;
using DalroVio.UI.ViewModels.WizardShell;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class WizardShellTests
    {
        private sealed class Root : RootShellPane
        {
        }

        private sealed class Step : WizardShellPane
        {
            public int MovedNext;
            public int MovedBack;

            public Step(WizardShellPane origin, bool necessary = true)
            {
                Origin = origin;
                Necessary = necessary;
                origin.Childrens.Add(this);
            }

            public override void OnMovingNext() => MovedNext++;

            public override void OnMovingBack() => MovedBack++;
        }

        private static DalroVio.UI.ViewModels.Shell.Shell ActiveShell()
        {
            var shell = new DalroVio.UI.ViewModels.Shell.Shell(null, null, null);
            ((IActivate)shell).Activate();
            return shell;
        }

        [Fact]
        public void Shell_GoesFromTheBrowserToTheSelectedRoot_ThroughItsNecessarySteps_AndBack()
        {
            var shell = ActiveShell();
            Assert.Same(shell.Browser, shell.ActiveItem);
            Assert.True(shell.IsNextVisible);

            var root = new Root();
            var first = new Step(root);
            var skipped = new Step(first, necessary: false);
            var last = new Step(skipped);
            shell.Browser.Roots.Add(root);
            Assert.Same(root, shell.Browser.SelectedRoot);

            shell.MoveNext();
            Assert.Same(root, shell.ActiveItem);
            Assert.False(shell.Browser.IsActive);
            shell.MoveNext();
            Assert.Same(first, shell.ActiveItem);
            shell.MoveNext();
            Assert.Same(last, shell.ActiveItem);
            Assert.Equal(1, first.MovedNext);
            Assert.Same(root, last.Root);

            // The last step names no next one: the shell stays, and the step is not told of a move.
            shell.MoveNext();
            Assert.Same(last, shell.ActiveItem);
            Assert.Equal(0, last.MovedNext);

            shell.MoveBack();
            Assert.Same(first, shell.ActiveItem);
            Assert.Equal(1, last.MovedBack);
            Assert.True(first.IsActive);
            Assert.False(last.IsActive);
        }

        [Fact]
        public void SelectRoot_JumpsToTheRoot_AndMakesItTheBrowsersNextStep()
        {
            var shell = ActiveShell();
            var one = new Root();
            var two = new Root();
            shell.Browser.Roots.Add(one);

            shell.SelectRoot(two);
            Assert.Same(two, shell.ActiveItem);
            Assert.Contains(two, shell.Browser.Roots);

            shell.JumpToItem(shell.Browser);
            shell.MoveNext();
            Assert.Same(two, shell.ActiveItem);

            // Removing the selected root clears the selection: the browser has no next step.
            shell.Browser.Roots.Remove(two);
            Assert.Null(shell.Browser.SelectedRoot);
            shell.JumpToItem(shell.Browser);
            shell.MoveNext();
            Assert.Same(shell.Browser, shell.ActiveItem);
        }

        private const RequestResponseID Managed = (RequestResponseID)1;

        private sealed class RemoteRoot : RootShellPane, ISupportRemoteControl
        {
            public BaseRequest Processing;
            public BaseResponse CompleteAtOnce;

            public IEnumerable<RequestResponseID> RequestsManaged => new[] { Managed };

            public event EventHandler<EventArgsWrapper<BaseResponse>> ProcessRemoteMessageCompleted;

            public bool ValidateRequest(RequestResponseID id, string json, out BaseRequest request)
            {
                request = new BaseRequest { ID = id, Tag = json };
                return json != "{bad}";
            }

            public void ProcessRemoteMessage(BaseRequest request)
            {
                Processing = request;
                if (CompleteAtOnce != null)
                    Complete(CompleteAtOnce);
            }

            public void Complete(BaseResponse response) => ProcessRemoteMessageCompleted?.Invoke(this, new EventArgsWrapper<BaseResponse>(response));
        }

        private sealed class Link : IRemoteControllerManager
        {
            public readonly List<BaseResponse> Sent = new List<BaseResponse>();

            public void Send(BaseResponse response) => Sent.Add(response);
        }

        [Fact]
        public void RemoteRequest_GoesToTheRootThatManagesIt_OneAtATime()
        {
            var shell = ActiveShell();
            var other = new Root();
            var remote = new RemoteRoot();
            shell.Browser.Roots.Add(other);
            shell.Browser.Roots.Add(remote);
            var link = new Link();

            Assert.False(shell.ManageRemoteMessage(link, new BaseRequest { ID = (RequestResponseID)2 }, "{}"));
            Assert.False(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{bad}"));
            Assert.Null(remote.Processing);

            Assert.True(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{a}"));
            Assert.Equal("{a}", remote.Processing.Tag);
            Assert.Same(remote, shell.Browser.SelectedRoot);
            Assert.Same(remote, shell.ActiveItem);

            // Busy until the root reports its response.
            Assert.False(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{b}"));
            var response = new BaseResponse { ID = Managed, Result = 0 };
            remote.Complete(response);
            Assert.Equal(new[] { response }, link.Sent);

            Assert.True(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{c}"));
            Assert.Equal("{c}", remote.Processing.Tag);
        }

        [Fact]
        public void RemoteRequest_CompletedWhileProcessing_IsSentAndFreesTheShell()
        {
            var shell = ActiveShell();
            var response = new BaseResponse { ID = Managed, Result = 0 };
            var remote = new RemoteRoot { CompleteAtOnce = response };
            shell.Browser.Roots.Add(remote);
            var link = new Link();

            Assert.True(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{a}"));
            Assert.Equal(new[] { response }, link.Sent);

            Assert.True(shell.ManageRemoteMessage(link, new BaseRequest { ID = Managed }, "{b}"));
            Assert.Equal(new[] { response, response }, link.Sent);
        }
    }
}
