using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;

using Torritix.Tuning.Common.Applications.Tab;

namespace Torritix.Tuning.SQLSvr.Applications.Shell
{
    /// <summary>
    /// Composes the program's parts, runs every module in the shell window and shuts them down once
    /// the window has closed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(Program).Assembly));
            container.ComposeExportedValue(container);
            List<IModuleController> modules = Start(container);
            ShellForm shell = container.GetExportedValue<ShellForm>();
            shell.FormClosing += (aSender, aArgs) => aArgs.Cancel = !CanClose(modules);
            Application.Run(shell);
            modules.ForEach(aModule => aModule.Shutdown());
        }

        /// <summary>
        /// Initializes every module, then runs each, then shows the first tab's module.
        /// </summary>
        internal static List<IModuleController> Start(CompositionContainer aContainer)
        {
            List<IModuleController> modules = aContainer.GetExportedValues<IModuleController>().ToList();
            modules.ForEach(aModule => aModule.Initialize());
            modules.ForEach(aModule => aModule.Run());
            aContainer.GetExportedValue<ShellForm>().ShowFirstTab();
            return modules;
        }

        /// <summary>
        /// Asks every module whether it may close; when all agree, each is told that the window closes.
        /// </summary>
        private static bool CanClose(List<IModuleController> aModules)
        {
            bool canClose = true;
            aModules.ForEach(aModule => canClose &= aModule.CanClosing());
            if (canClose)
            {
                aModules.ForEach(aModule => aModule.Closing());
            }
            return canClose;
        }
    }
}
