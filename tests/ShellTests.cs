/*
 * Drives the shared shell through tab selection, the IWinProxyService export, the controller
 * registry and IntegrationService. Results are checked through the view's two labels, the selected
 * tab's tag and the recorded messages. All tests share one fixture, so tab state carries over
 * between them. For that reason, each test that depends on the current module selects one first.
 * The shutdown test builds its own container and shell. It then restores the engine controller
 * into the static registry so that later tests still reach it.
 */
using System.Collections;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torritix.Tuning.Common;
using Torritix.Tuning.Common.Applications.Tab;
using Torritix.Tuning.Common.Business.Integration;
using Torritix.Tuning.SQLSvr.Applications.Common.Interfaces;
using Torritix.Tuning.SQLSvr.Applications.Shell;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Business.Common.Integration;
using Torritix.Tuning.SQLSvr.Common;
using Xunit;

namespace WinformProxy.Tests
{
    [Collection("Program")]
    public class ShellTests
    {
        private readonly ProgramFixture FProgram;

        public ShellTests(ProgramFixture aProgram)
        {
            FProgram = aProgram;
        }

        private object SelectedModule
        {
            get { return FProgram.Shell.SelectedTabItem.Tag; }
        }

        [Fact]
        public void StartAddsTheModuleTabsAndShowsTheFirst()
        {
            // Only the first three tabs are checked, because the fixture appends four more after
            // startup.
            TabPage[] tabs = FProgram.Shell.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Take(3).ToArray();

            Assert.Equal(new[] { "Optimize SQL", "Optimize Indexes", "Scan SQL" }, tabs.Select(aTab => aTab.Text));
            Assert.Equal(new[] { "Optimize SQL and generate indexes", "Optimize Indexes", "Extract SQL from source code" }, tabs.Select(aTab => aTab.ToolTipText));
            // StartModuleText was captured when the fixture was built, so other tests switching
            // tabs do not change it.
            Assert.Equal("_sqlTuning", FProgram.StartModuleText);
            Assert.Same(FProgram.Shell, FProgram.View.OwnerWindow);
        }

        [Fact]
        public void SwitchingTabsShowsTheNewModuleAndUnselectsTheOneLeft()
        {
            // Selecting Repo first makes the next selection a real change, whatever tab an earlier
            // test left selected.
            FProgram.Shell.PerformSelectTabModule(LabModules.Repo);
            FProgram.Shell.PerformSelectTabModule(LabModules._useIndex);
            Assert.Equal("_useIndex", FProgram.ModuleText);

            FProgram.Shell.PerformSelectTabModule(LabModules.Repo);
            // Leaving for a tab that is not the started module's clears the label to an empty
            // string.
            Assert.Equal("", FProgram.ModuleText);
        }

        [Fact]
        public void MainTabActionReachesTheView()
        {
            // The ConnectMainData text names the selected module, so _scanner is selected first to
            // make the result fixed.
            FProgram.Shell.PerformSelectTabModule(LabModules._scanner);
            IWinProxyService service = FProgram.Container.GetExportedValue<IWinProxyService>();

            service.MainTabAction(MainTabActions.ConnectMainData);
            Assert.Equal("ConnectMainData _scanner", FProgram.ActionText);
            service.MainTabAction(MainTabActions.OpenSMData);
            // For OpenSMData the text ends in "Top" rather than the selected module.
            Assert.Equal("OpenSMData Top", FProgram.ActionText);
        }

        [Fact]
        public void ModuleRequestsReachTheMainController()
        {
            FProgram.Shell.PerformSelectTabModule(LabModules._scanner);
            // The using block limits the test module to this block.
            using (TestModule scanner = new TestModule(TMessageLocation._scanner))
            {
                // The request goes from the _scanner location to the _winformProxy location, where
                // the main controller handles it. Its effect shows in the action label.
                scanner.ExecuteInControllerImmediately(TMessageLocation._winformProxy, WorkflowControllerCommandType.OpenKMNews, null);
                Assert.Equal("OpenKMNews Top", FProgram.ActionText);

                scanner.ExecuteInControllerImmediately(TMessageLocation._winformProxy, WorkflowControllerCommandType.RewriteQuery, "select 1");
                // RewriteQuery does not change the label. Instead, it switches the shell to the
                // QAIT tab.
                Assert.Equal(LabModules.QAIT, SelectedModule);
            }
        }

        [Fact]
        public void IntegrationSelectsTheTabOfASupportedCommand()
        {
            FProgram.Shell.PerformSelectTabModule(LabModules._sqlTuning);

            // Integrate returns null in both cases here. OpenKMNews leaves the selected _sqlTuning
            // tab in place, while the TEA_DG feature moves the selection to DataGov.
            Assert.Null(IntegrationService.Instance.Integrate(WorkflowControllerCommandType.OpenKMNews, null));
            Assert.Equal(LabModules._sqlTuning, SelectedModule);

            Assert.Null(IntegrationService.Instance.Integrate(QAITFeature.TEA_DG, null));
            Assert.Equal(LabModules.DataGov, SelectedModule);
        }

        [Fact]
        public void CanClosingAsksTheModules()
        {
            // Single also asserts that Program.Start returned exactly one module controller.
            IModuleController module = FProgram.Modules.Single();
            // The Cmd tab is made visible first so the assertion below shows that CanClosing hid
            // it.
            FProgram.Shell.SetTabVisibility(LabModules.Cmd, true);

            Assert.True(module.CanClosing());
            Assert.False(FProgram.Shell.FindTabItem(LabModules.Cmd).Visible);

            // With AllowedToTerminate false, the test module's closing-round answer refuses.
            // CanClosing then returns false, and the last message names the "Scan SQL" tab.
            using (new TestModule(TMessageLocation._scanner) { AllowedToTerminate = false })
            {
                Assert.False(module.CanClosing());
                Assert.Contains("Scan SQL", FProgram.Messages.Last());
            }
        }

        [Fact]
        public void ShutdownStopsFollowingTheTabService()
        {
            // A separate container and shell keep Shutdown from touching the shared shell. The
            // test has no Assert: it passes if selecting a tab after Shutdown throws nothing.
            CompositionContainer container = new CompositionContainer(new AssemblyCatalog(typeof(ShellForm).Assembly));
            container.ComposeExportedValue(container);
            IModuleController module = Program.Start(container).Single();
            ShellForm shell = container.GetExportedValue<ShellForm>();
            // Two tabs are added so that the selection after Shutdown is an actual change.
            shell.AddTabItem("Repo", (aIsFirstTime, aTag) => { }, () => { }, 100, LabModules.Repo, true, "");
            shell.AddTabItem("Cmd", (aIsFirstTime, aTag) => { }, () => { }, 101, LabModules.Cmd, true, "");
            shell.PerformSelectTabModule(LabModules.Repo);
            try
            {
                module.Shutdown();
                shell.PerformSelectTabModule(LabModules.Cmd);
            }
            finally
            {
                // Shutdown takes the process-wide engine controller out of the registry that the other tests use.
                IDictionary controllers = (IDictionary)typeof(TWinBaseController).GetField("FControllers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The _winformProxy entry is set back to the fixture's engine controller.
                controllers[TMessageLocation._winformProxy] = FProgram.Engine;
            }
        }
    }
}
