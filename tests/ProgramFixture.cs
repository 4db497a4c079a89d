/*
 * Builds a MEF container over the shell's assembly and exports the container and the fixture
 * itself into it. It then runs Program.Start once and keeps what the tests need: the module
 * controllers it returns, the shell form, its main view and the main engine controller. Four extra
 * tabs give the tests targets outside the started module. ModuleText and ActionText read two
 * labels on the view, and ShowError records messages for the tests to check. The collection
 * definition lets xunit hand one shared instance to every test in the "Program" collection.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Forms;
using Torritix.Tuning.Common.Applications.Interfaces;
using Torritix.Tuning.Common.Applications.Tab;
using Torritix.Tuning.SQLSvr.Applications.Shell;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.Controllers;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.Views;
using Torritix.Tuning.SQLSvr.Business.Common;
using Xunit;

namespace WinformProxy.Tests
{
    /// <summary>
    /// The program composed and started once, as Program.Main does, since the engine controller and
    /// IntegrationService are process-wide. Messages are recorded instead of shown.
    /// </summary>
    public sealed class ProgramFixture : IShowMessageService
    {
        public readonly List<string> Messages = new List<string>();
        internal readonly CompositionContainer Container = new CompositionContainer(new AssemblyCatalog(typeof(ShellForm).Assembly));
        internal readonly List<IModuleController> Modules;
        internal readonly ShellForm Shell;
        internal readonly WinformProxyMainView View;
        internal readonly TSQLSvrEngineController Engine;
        internal readonly string StartModuleText;

        public ProgramFixture()
        {
            // Exporting the container itself lets composed parts that import a
            // CompositionContainer receive this one.
            Container.ComposeExportedValue(Container);
            // This is exported before Program.Start composes the parts, so imports of
            // IShowMessageService resolve to the fixture.
            Container.ComposeExportedValue<IShowMessageService>(this);
            Modules = Program.Start(Container);
            Shell = Container.GetExportedValue<ShellForm>();
            // The cast throws if the shell's content view is of another type.
            View = (WinformProxyMainView)Shell.ContentView;
            // This is read once, before any test switches tabs, so it keeps the label as it was at
            // startup.
            StartModuleText = ModuleText;
            // Kept so ShellTests can put this controller back into the static registry after a
            // shutdown test.
            Engine = TSQLSvrEngineController.getMainController(null);
            // The tabs of the other modules, added as those modules would.
            foreach (LabModules module in new[] { LabModules.QAIT, LabModules.Repo, LabModules.DataGov, LabModules.Cmd })
            {
                // The tab title is the enum name and the tag is the enum value. Both handlers do
                // nothing.
                Shell.AddTabItem(module.ToString(), (aIsFirstTime, aTag) => { }, () => { }, 100 + (int)module, module, true, "");
            }
        }

        internal string ModuleText
        {
            // ControlCollection's string indexer searches only direct children and returns null
            // for a missing key, so a renamed label fails here with a NullReferenceException.
            get { return View.Controls["FModuleLabel"].Text; }
        }

        internal string ActionText
        {
            get { return View.Controls["FActionLabel"].Text; }
        }

        public void ShowError(object aOwner, string aMessage)
        {
            // The owner is ignored. Messages pile up across all tests because the fixture is
            // shared.
            Messages.Add(aMessage);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
