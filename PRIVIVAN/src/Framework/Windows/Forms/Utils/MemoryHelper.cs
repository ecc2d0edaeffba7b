/*
 * Trims the current process's working set on a Windows Forms timer every 10 seconds, starting as
 * soon as an instance is constructed; OptimizeMemory can also be called directly.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PRIVIVAN.Framework.Windows.Forms.Utils
{
    public class MemoryHelper
    {
        private Timer timer;

        public MemoryHelper()
        {
            timer = new Timer();
            // 10000 ms is 10 seconds. This timer raises Tick on the UI thread's message loop, so
            // ticks need a running message loop.
            timer.Interval = 10000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            OptimizeMemory();
        }

        /// <summary>
        /// Trims the working set of the current process.
        /// </summary>
        public void OptimizeMemory()
        {
            // The call is only made on NT-family Windows.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both the minimum and the maximum asks Windows to remove as many
                // pages as possible from the process's working set.
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
        }

        /// <summary>
        /// Set the working set size of the specified process.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true)]
        private static extern int SetProcessWorkingSetSize(IntPtr hProcess, IntPtr dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);
        
    }
}
