namespace App.Tiers
{
    /// <summary>
    /// The gate DeviceSession passes before it starts or keeps running a simulator.
    /// </summary>
    internal static class PluginLoader
    {
        /// <summary>
        /// Stands for what the program loaded before running a simulator; nothing in this source
        /// names a file or service behind it, and the simulators are built in, so there is nothing
        /// to load and the check passes with no message.
        /// </summary>
        internal static bool TryStart(out string message)
        {
            message = string.Empty;
            return true;
        }
    }
}
