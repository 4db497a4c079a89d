using System.Collections.Generic;

namespace Torritix.Tuning.Common.Business.Integration
{
    /// <summary>
    /// Process-wide router of integration commands to the parts registered with it.
    /// </summary>
    public class IntegrationService
    {
        #region Fields
        private static readonly IntegrationService FInstance = new IntegrationService();
        private readonly List<IIntegration> FIntegrations = new List<IIntegration>();
        #endregion

        public static IntegrationService Instance
        {
            get { return FInstance; }
        }

        public void RegisterIntergration(IIntegration aIntegration)
        {
            FIntegrations.Add(aIntegration);
        }

        /// <summary>
        /// Hands the command to the first registered part that supports it and returns its result;
        /// null when none does.
        /// </summary>
        public object Integrate(object aCommand, object aMessage)
        {
            foreach (IIntegration integration in FIntegrations.ToArray())
            {
                if (integration.IsSupportedCommand(aCommand))
                {
                    return integration.IntegrateProcess(aCommand, aMessage);
                }
            }
            return null;
        }
    }
}
