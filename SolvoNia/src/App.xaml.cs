/*
 * The program's start. The five flags that the windows and view models read come from command-line
 * switches of the same name, e.g. "SolvoNia.exe /IsDevelopers /GoDemoMode"; MainWindow then
 * connects to a unit or falls back to demo mode.
 */
using System;
using System.Linq;
using System.Windows;

namespace SolvoNia
{
    public partial class App : Application
    {
        /// <summary>
        /// Factory and developer mode: hidden menus, developer sample rates and channels, no update
        /// checks.
        /// </summary>
        public bool IsDevelopers { get; private set; }

        /// <summary>
        /// The serial link runs at 460800 baud instead of 115200.
        /// </summary>
        public bool IsUSB4X { get; private set; }

        /// <summary>
        /// Connects over TCP, as the useTcp setting does.
        /// </summary>
        public bool IsWIFI { get; private set; }

        /// <summary>
        /// Skips the servo voltage check before a firmware update.
        /// </summary>
        public bool NoCheckVolt { get; private set; }

        /// <summary>
        /// Skips the serial port scan, so demo mode starts when no USB unit answers.
        /// </summary>
        public bool GoDemoMode { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            var switches = e.Args.Select(arg => arg.TrimStart('/', '-')).ToList();
            IsDevelopers = switches.Contains("IsDevelopers", StringComparer.OrdinalIgnoreCase);
            IsUSB4X = switches.Contains("IsUSB4X", StringComparer.OrdinalIgnoreCase);
            IsWIFI = switches.Contains("IsWIFI", StringComparer.OrdinalIgnoreCase);
            NoCheckVolt = switches.Contains("NoCheckVolt", StringComparer.OrdinalIgnoreCase);
            GoDemoMode = switches.Contains("GoDemoMode", StringComparer.OrdinalIgnoreCase);
            base.OnStartup(e);
        }
    }
}
