using System;
using DalroVio.Audio.Extensions.SystemList.Scheduler;
using Xunit;
using SchedTask = DalroVio.Audio.Extensions.SystemList.Scheduler.Task;

namespace Armonia.Tests.SystemList
{
    public class SchedulerTaskTests
    {
        [Theory]
        [InlineData(TaskMode.Daily, "D")]
        [InlineData(TaskMode.Weekly, "W")]
        [InlineData(TaskMode.None, "N")]
        public void SetMode_StoresCodeThatGetModeReadsBack(TaskMode mode, string code)
        {
            var task = new SchedTask();
            task.SetMode(mode);
            Assert.Equal(code, task.Mode);
            Assert.Equal(mode, task.GetMode());
        }

        [Fact]
        public void WeeklyTask_IsActiveOnlyOnMaskedDays()
        {
            var today = (int)DateTime.Now.DayOfWeek;
            var task = new SchedTask { WeekDays = "0000000".Remove(today, 1).Insert(today, "1") };
            task.SetMode(TaskMode.Weekly);
            Assert.True(task.IsTaskActive());
            task.WeekDays = "1111111".Remove(today, 1).Insert(today, "0");
            Assert.False(task.IsTaskActive());
            task.DurationFromDate = DateTime.Now.AddDays(2);
            task.SetMode(TaskMode.Daily);
            Assert.False(task.IsTaskActive());
        }
    }
}
