using System.Reflection;
using DalroVio.Audio.Extensions.SystemList.Scheduler;
using DalroVio.Interfaces;
using Xunit;
using SchedTask = DalroVio.Audio.Extensions.SystemList.Scheduler.Task;

namespace Armonia.Tests.SystemList
{
    [Collection("Caliburn IoC")]
    public class SchedulerTests
    {
        public class AppInfo : DispatchProxy
        {
            public string Dir;
            protected override object Invoke(MethodInfo m, object[] a) => m.Name == "get_AppDataDirectory" ? Dir : null;
        }

        private static SchedTask Make(string id, TaskMode mode, string on)
        {
            var t = new SchedTask { UniqueId = id, OnTime = on };
            t.SetMode(mode);
            return t;
        }

        [Fact]
        public void MergedTasks_ReplaceById_DropNone_AndSurviveSaveLoad()
        {
            var info = DispatchProxy.Create<IApplicationInfo, AppInfo>();
            ((AppInfo)(object)info).Dir = Directory.CreateTempSubdirectory().FullName;
            Caliburn.Micro.IoC.GetInstance = (t, k) => t == typeof(IApplicationInfo) ? info : null;

            Assert.Empty(Scheduler.Load().TaskList);
            var s = new Scheduler();
            s.MergeTaskList(new List<SchedTask> { Make("a", TaskMode.Daily, "08:00"), Make("b", TaskMode.Weekly, "09:00") });
            s.MergeTaskList(new List<SchedTask> { Make("a", TaskMode.Weekly, "10:00"), Make("b", TaskMode.None, "") });
            s.Save();

            var loaded = Scheduler.Load();
            var only = Assert.Single(loaded.TaskList);
            Assert.Equal(("a", TaskMode.Weekly, "10:00"), (only.UniqueId, only.GetMode(), only.OnTime));
        }
    }
}
