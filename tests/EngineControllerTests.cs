/*
 * Tests of the engine controller's close request and command routing, of connection-string
 * reversal and of the integration router, all run against one composed program.
 */
using System;
using System.Linq;
using Torritix.Tuning.Common.Business.Integration;
using Torritix.Tuning.SQLSvr.Applications.Common.Interfaces;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Common;
using Xunit;

namespace WinformProxy.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, not in parallel, which matters
    /// because IntegrationService and the program state here are shared.
    /// </summary>
    [Collection("Program")]
    public class EngineControllerTests
    {
        private const string C_CLOSE = "<Command>CloseModule</Command>";
        private readonly ProgramFixture FProgram;

        public EngineControllerTests(ProgramFixture aProgram)
        {
            FProgram = aProgram;
        }

        [Fact]
        public void ClosingTakesTwoRoundsOfAgreement()
        {
            using (TestModule sqlTuning = new TestModule(TMessageLocation._sqlTuning))
            {
                // With the module agreeing, the close request returns true and the module receives
                // _agClearSystem.
                Assert.True((bool)FProgram.Engine.ProcessUIRequest(TMainUIActions.Main_CloseAllTab, C_CLOSE));
                Assert.Contains(WorkflowControllerCommandType._agClearSystem, sqlTuning.Received);

                sqlTuning.Received.Clear();
                sqlTuning.KeepOpen = true;
                // Once KeepOpen is set, the same request returns false and the module receives no
                // _agClearSystem.
                Assert.False((bool)FProgram.Engine.ProcessUIRequest(TMainUIActions.Main_CloseAllTab, C_CLOSE));
                Assert.DoesNotContain(WorkflowControllerCommandType._agClearSystem, sqlTuning.Received);
            }
        }

        [Fact]
        public void UnfinishedModulesRefuseTheClose()
        {
            using (new TestModule(TMessageLocation._sqlTuning) { AllowedToTerminate = false })
            using (new TestModule(TMessageLocation._scanner) { AllowedToTerminate = false })
            {
                Assert.False((bool)FProgram.Engine.ProcessUIRequest(TMainUIActions.Main_CloseAllTab, C_CLOSE));
                string nl = Environment.NewLine;
                // Each refusing module's tab text, from TProductModule_ToString, is indented by
                // three spaces on its own line. A blank line and the footer line follow.
                Assert.Equal("   Optimize SQL" + nl + "   Scan SQL" + nl + nl + rcWinProxyApp.ClosingMsgFooter + nl, FProgram.Messages.Last());

                using (new TestModule(TMessageLocation._createWhatIfIndex) { AllowedToTerminate = false })
                {
                    int shown = FProgram.Messages.Count;
                    // With a _createWhatIfIndex module also refusing, the close still fails, but
                    // no further message is shown.
                    Assert.False((bool)FProgram.Engine.ProcessUIRequest(TMainUIActions.Main_CloseAllTab, C_CLOSE));
                    Assert.Equal(shown, FProgram.Messages.Count);
                }
            }
        }

        [Fact]
        public void ExecuteQAITRoutesCommandsToTheirModules()
        {
            using (TestModule scanner = new TestModule(TMessageLocation._scanner))
            using (TestModule whatIfIndex = new TestModule(TMessageLocation._createWhatIfIndex))
            {
                FProgram.Engine.ExecuteQAIT(WorkflowControllerCommandType._scannerFindSQL, null);
                FProgram.Engine.ExecuteQAIT(WorkflowControllerCommandType._commSQLRewrite, null);
                FProgram.Engine.ExecuteQAIT(WorkflowControllerCommandType._GenericCmdBroadcastClearResource, null);

                // The routing follows the command prefix: _scanner commands go to the scanner
                // module, _comm commands to the _createWhatIfIndex module, and the broadcast
                // command reaches both, in the order they were sent.
                Assert.Equal(new object[] { WorkflowControllerCommandType._scannerFindSQL, WorkflowControllerCommandType._GenericCmdBroadcastClearResource }, scanner.Received);
                Assert.Equal(new object[] { WorkflowControllerCommandType._commSQLRewrite, WorkflowControllerCommandType._GenericCmdBroadcastClearResource }, whatIfIndex.Received);
                // A command with no route, such as PublishCode, throws NotImplementedException.
                Assert.Throws<NotImplementedException>(() => FProgram.Engine.ExecuteQAIT(WorkflowControllerCommandType.PublishCode, null));
            }
            // Once both modules are disposed, a routed command throws a plain Exception whose
            // message starts with "Module not found".
            Exception error = Assert.Throws<Exception>(() => FProgram.Engine.ExecuteQAIT(WorkflowControllerCommandType._scannerFindSQL, null));
            Assert.StartsWith("Module not found", error.Message);
        }

        [Fact]
        public void ReverseConnectionStringGivesTheCanonicalConnectionString()
        {
            IConnectionProcService service = FProgram.Container.GetExportedValue<IConnectionProcService>();

            // SqlConnectionStringBuilder maps the keywords to their canonical names: server to
            // Data Source, database to Initial Catalog, and trusted_connection=yes to Integrated
            // Security=True.
            Assert.Equal("Data Source=db1;Initial Catalog=sales;Integrated Security=True", service.ReverseConnectionString("server=db1;database=sales;trusted_connection=yes"));
            // A keyword without "=" does not parse, so ArgumentException is thrown.
            Assert.Throws<ArgumentException>(() => service.ReverseConnectionString("server"));
        }

        [Fact]
        public void IntegrateHandsTheCommandToTheIntegrationThatSupportsIt()
        {
            // The service is a process-wide singleton with no way to unregister, so this
            // integration stays registered for every later test.
            IntegrationService.Instance.RegisterIntergration(new EchoIntegration());

            Assert.Equal("pong", IntegrationService.Instance.Integrate("ping", null));
            // No registered integration supports 42, so Integrate returns null.
            Assert.Null(IntegrationService.Instance.Integrate(42, null));
        }

        private class EchoIntegration : IIntegration
        {
            public bool IsSupportedCommand(object aCommand) => "ping".Equals(aCommand);
            public object IntegrateProcess(object aCommand, object aMessage) => "pong";
        }
    }
}
