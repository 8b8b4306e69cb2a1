using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using Xunit;

namespace Armonia.Tests.MvvmWindows
{
    // The bootstrapper's structured shutdown. The bootstrapper class itself derives from
    // the WPF application bootstrapper, so its plug-in loading cannot be loaded in this test host.
    public class ApplicationCloseStrategyTests
    {
        private sealed class Step : IResult
        {
            private readonly List<string> m_log;
            public Step(string name, List<string> log, bool cancel = false, bool manual = false) { Name = name; m_log = log; Cancel = cancel; Manual = manual; }
            public string Name { get; }
            public bool Cancel { get; }
            public bool Manual { get; }
            public event EventHandler<ResultCompletionEventArgs> Completed;
            public void Execute(ActionExecutionContext context)
            {
                m_log.Add(Name);
                if (!Manual) Completed?.Invoke(this, new ResultCompletionEventArgs { WasCancelled = Cancel });
            }
            public void Finish() => Completed?.Invoke(this, new ResultCompletionEventArgs());
        }

        private sealed class WithTask : Screen, IHaveShutdownTask
        {
            public IResult Task;
            public IResult GetShutdownTask() => Task;
        }

        private sealed class Shell : Conductor<object>.Collection.AllActive, IHaveShutdownTask
        {
            public IResult Task;
            public IResult GetShutdownTask() => Task;
        }

        private static (Shell shell, List<string> log) MakeShell(bool childCancels)
        {
            var log = new List<string>();
            var shell = new Shell { Task = new Step("shell", log) };
            shell.ActivateItem(new WithTask { Task = new Step("child", log, childCancels) });
            shell.ActivateItem(new WithTask());          // no shutdown task: skipped
            shell.ActivateItem(new Screen());
            return (shell, log);
        }

        [Fact]
        public void Execute_RunsConductorThenChildrenTasks_AndWaitsForItemTasksToFinish()
        {
            var (shell, log) = MakeShell(false);
            var itemTask = new Step("item", log, manual: true);
            var results = new List<bool>();

            new ApplicationCloseStrategy<object>().Execute(new object[] { shell, new WithTask { Task = itemTask } }, (ok, _) => results.Add(ok));

            Assert.Equal(new[] { "shell", "child", "item" }, log);
            Assert.Empty(results);
            itemTask.Finish();
            Assert.Equal(new[] { true }, results);
        }

        [Fact]
        public void Execute_CancelledShutdownTask_StopsTheWalk()
        {
            var (shell, log) = MakeShell(true);
            var results = new List<bool>();

            new ApplicationCloseStrategy<object>().Execute(new object[] { shell, new Screen() }, (ok, _) => results.Add(ok));

            Assert.Equal(new[] { "shell", "child" }, log);
            Assert.Empty(results);
        }
    }
}
