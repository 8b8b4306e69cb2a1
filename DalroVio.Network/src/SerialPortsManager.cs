/*
 * Tracks the set of serial port names and raises SerialPortAdded or SerialPortRemoved when that
 * set changes. The constructor seeds the set from the current ports, then picks a change trigger
 * by mode: USB device events, a periodic timer, or nothing. Every trigger starts
 * checkForPortChanges on a task, which compares the set with a fresh port list under the set's
 * write lock. Ports present at construction raise no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Usb.Events;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Network
{
    public class SerialPortsManager : DisposableBase
    {
        public enum ChangesDetectMode
        { 
            NoDetect = 0,
            Timer = 1,
            UsbEventWatcher = 2,
        }

        public event EventHandler<string> SerialPortAdded;
        public event EventHandler<string> SerialPortRemoved;

        private readonly Timer m_refreshTimer;
        /// <summary>
        /// Last known port names; after construction only checkForPortChanges changes it.
        /// </summary>
        private readonly ThreadSafeHashSet<string> m_serialPorts;
        private readonly UsbEventWatcher m_usbEventWatcher;
        public ChangesDetectMode Mode { get; }

        public SerialPortsManager (ChangesDetectMode mode, int timerInterval = 5000, bool doNotFallbackToTimer = false)
        {
            Mode = mode;

            m_serialPorts = new ThreadSafeHashSet<string>(System.IO.Ports.SerialPort.GetPortNames());

            switch (mode)
            {
                case ChangesDetectMode.UsbEventWatcher:
                    try
                    {
                        m_usbEventWatcher = new UsbEventWatcher(true, false, true, false);
                        m_usbEventWatcher.UsbDeviceAdded += m_usbEventWatcher_UsbDeviceAdded;
                        m_usbEventWatcher.UsbDeviceRemoved += m_usbEventWatcher_UsbDeviceRemoved;
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsError("Could not start usb event watcher serial port connection and disconnection will not function.");
                        // Without fallback, Mode stays UsbEventWatcher although no watcher runs;
                        // with fallback, Mode reports Timer and the timer is created here instead.
                        if (doNotFallbackToTimer)
                            goto case ChangesDetectMode.NoDetect;
                        
                        Mode = ChangesDetectMode.Timer;
                        m_refreshTimer = new Timer(onTimerTick, null, timerInterval, timerInterval);
                    }

                    // Both the success and failure paths leave the switch here, so no second timer
                    // is created.
                    goto case ChangesDetectMode.NoDetect;
                case ChangesDetectMode.Timer:
                    // The first tick comes after one interval, then ticks repeat every
                    // timerInterval milliseconds.
                    m_refreshTimer = new Timer(onTimerTick, null, timerInterval, timerInterval);
                    break;
                case ChangesDetectMode.NoDetect:
                    break;
                default:
                    throw new ArgumentException($"Unknown changes detect mode '{mode}'", nameof(mode));
            }
        }

        private void m_usbEventWatcher_UsbDeviceAdded(object sender, UsbDevice e)
        {
            Task.Factory.StartNewRecursive(checkForPortChanges);
        }

        private void m_usbEventWatcher_UsbDeviceRemoved(object sender, UsbDevice e)
        {
            Task.Factory.StartNewRecursive(checkForPortChanges);
        }

        private void checkForPortChanges()
        {
            Thread.Sleep(500);

            // Checks from overlapping triggers run one at a time because each takes this write
            // lock.
            using (var w = m_serialPorts.Lock.CreateWriteToken())
            {
                w.Acquire();

                string[] currentPorts = System.IO.Ports.SerialPort.GetPortNames();

                // ToList copies the stale names first, so removing them does not alter the set
                // while it is being enumerated. Removals are reported before additions.
                foreach(string serialPort in m_serialPorts.Where(x => !currentPorts.Contains(x)).ToList())
                {
                    m_serialPorts.Remove(serialPort);
                    SerialPortRemoved?.Invoke(this, serialPort);
                }

                foreach(string port in currentPorts)
                {
                    // Add returns false for a name already tracked, so only new names raise
                    // SerialPortAdded, once each.
                    if (!m_serialPorts.Add(port))
                        continue;

                    SerialPortAdded?.Invoke(this, port);
                }
            }
        }

        private void onTimerTick(object state)
        {
            Task.Factory.StartNewRecursive(checkForPortChanges);
        }

        protected override void DisposeManagedResources()
        {
            // Handlers are detached before disposal so the watcher schedules no further checks; a
            // check already started may still run.
            UsbEventWatcher usbEventWatcher = m_usbEventWatcher;
            if (usbEventWatcher != null)
            {
                usbEventWatcher.UsbDeviceAdded -= m_usbEventWatcher_UsbDeviceAdded;
                usbEventWatcher.UsbDeviceRemoved -= m_usbEventWatcher_UsbDeviceRemoved;
                usbEventWatcher.Dispose();
            }

            m_refreshTimer?.Dispose();

            base.DisposeManagedResources();
        }

        public string[] GetPorts()
        {
            // With NoDetect this stays the list read at construction, since nothing else updates
            // the set.
            return m_serialPorts.ToArray();
        }
    }
}
