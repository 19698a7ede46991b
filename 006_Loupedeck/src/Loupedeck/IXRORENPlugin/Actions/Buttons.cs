namespace Loupedeck.IXRORENPlugin.Actions
{
    using System;

    public class Buttons : IXRORENButton
    {
        public Buttons()
        {
            // Registers Button 1 to Button 7 under the tags LPDB_1 to LPDB_7.
            for (int i = 1; i < 8; i++)
            {
                this.AddParameter($"LPDB_{i}", $"Button {i}", "Buttons");
            }
        }
        /// <summary>
        /// Only logs. The events sent to IXROREN.neXt come from IXRORENButton.ProcessButtonEvent2.
        /// </summary>
        protected override void RunCommand(String actionParameter)
        {
            PluginLog.Info("RunCommand " + actionParameter);
        }
    }
}
