/*
 * Opens and closes each selected entity's detail view through the shell and runs the auto tests of
 * the controls shown for it. Fixed sleeps give the UI time to build and tear down these views.
 * Memory use is sampled before and after the loop, each time after PGC.Collect calls. ValidateTest
 * fails if any control test failed or if memory grew by more than MaxMemoryDifference.
 */
using Armonia.UI.Shell;
using Armonia.UI.Views.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.Utilities;
using DalroVio.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.AutoTest.Tests
{
    public class ShowHideDetailsTest : BaseEntityTest
    {
        private double m_endMemory;
        private double m_initialMemory;
        private bool m_internalTestsFailed;
        public int MaxMemoryDifference { get; set; }

        public override void ExecuteTest(Model.Host host)
        {
            m_internalTestsFailed = false;
            PGC.Collect();
            PGC.Collect();

            var proc = Process.GetCurrentProcess();
            // Sampled after both PGC.Collect calls; the value is logged in Mb and compared with
            // MaxMemoryDifference in those units.
            m_initialMemory = proc.GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog($"Initial memory used: {m_initialMemory}Mb", LogMessageType.Information);

            foreach (var entity in m_entities)
            {
                IoC.Get<IShell>().ShowDetails(entity);
                Thread.Sleep(TimeSpan.FromSeconds(6));

                IEnumerable<IMainAutoTesets> childs = null;
                // The visual tree is read on the UI thread. The search keeps UserControls whose
                // view model wraps the model with this entity's Id, and only those that implement
                // IMainAutoTesets.
                Execute.OnUIThread(() =>
                {
                    var view = Application.Current.Windows.OfType<Armonia.UI.Views.Shell.Shell>().FirstOrDefault();
                    if (view == null)
                        return;

                    childs = DalroVio.Windows.VisualTreeHelper.FindChildren<UserControl>(view, x => x.DataContext is Armonia.UI.ViewModels.Shell.BaseModelViewModel<IEntity> && ((Armonia.UI.ViewModels.Shell.BaseModelViewModel<IEntity>)x.DataContext).Model.Id == entity.Id).OfType<IMainAutoTesets>().ToList();
                });
                foreach (var child in childs)
                {
                    // A failing control marks the run failed, but the remaining controls and
                    // entities are still tested.
                    if (child.ExecuteAutoTest((DalroVio.Audio.Entities.AutoTests.AutoTestType)Type, null) == false)
                    {
                        m_internalTestsFailed = true;
                        AutoTestLogger.GetInstance().AddLog("Internal entity tests failed", LogMessageType.Error);
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(2));
                }

                Thread.Sleep(TimeSpan.FromSeconds(2));
                IoC.Get<IShell>().HideDetails(entity);
                Thread.Sleep(TimeSpan.FromSeconds(2));
            }

            PGC.Collect();
            // This pause is 4 milliseconds, unlike the waits in seconds elsewhere.
            Thread.Sleep(4);
            PGC.Collect();

            m_endMemory = proc.GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog($"End memory used: {m_endMemory}Mb", LogMessageType.Information);
        }

        public override bool ValidateTest(Model.Host host)
        {
            // Example: 120 Mb at the start and 135 Mb at the end give a difference of 15. With
            // MaxMemoryDifference at 10, this is logged as an error and fails the test. A negative
            // difference always passes.
            var diff = m_endMemory - m_initialMemory;
            AutoTestLogger.GetInstance().AddLog($"{diff}Mb of memory not collected", diff <= MaxMemoryDifference ? LogMessageType.Information : LogMessageType.Error);
            return m_internalTestsFailed == false && diff <= MaxMemoryDifference;
        }
    }
}
