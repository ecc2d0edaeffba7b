/*
 * Every 10 seconds, asks Windows to trim the process working set, and does this only on NT-based
 * systems.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PRIVIVAN.Navigator.Utils
{
	/// <summary>
	/// Helps managing memory
	/// </summary>
	public class MemoryHelper
	{
		private Timer timer;

		[DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", SetLastError=true)]
		private static extern int SetProcessWorkingSetSize(IntPtr hProcess, IntPtr dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);


		/// <summary>
		/// Initializes a new instance of the MemoryHelper class
		/// </summary>
		public MemoryHelper()
		{
			timer = new Timer();
			// The interval is in milliseconds. A Windows Forms timer raises Tick on the UI
			// thread's message loop.
			timer.Interval = 10000;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			OptimizeMemory();
		}


		/// <summary>
		/// Optimizes memory
		/// </summary>
		public void OptimizeMemory()
		{
			if (Environment.OSVersion.Platform.Equals(PlatformID.Win32NT))
			{
				// Passing -1 for both sizes asks Windows to remove as many pages as it can from
				// the working set. The result is ignored.
				SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
			}
		}
	}
}
