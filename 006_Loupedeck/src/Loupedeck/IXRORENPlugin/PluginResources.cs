namespace Loupedeck.IXRORENPlugin
{
    using System.Reflection;

    /// <summary>
    /// Holds the plugin assembly, which carries the plugin's embedded resources.
    /// </summary>
    internal static class PluginResources
    {
        private static Assembly assembly;

        public static void Init(Assembly pluginAssembly) => PluginResources.assembly = pluginAssembly;
    }
}
