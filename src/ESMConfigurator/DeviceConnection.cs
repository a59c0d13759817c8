using PortAPILib;

namespace ESMConfigurator
{
    /// <summary>
    /// Finds the module on its USB link, and opens and closes it.
    /// </summary>
    public class DeviceConnection
    {
        CoSiDevice device;

        public CoSiDevice Device { get { return device; } }

        /// <summary>
        /// True while the opened module is still attached.
        /// </summary>
        public bool IsConnected { get { return device != null && device.IsAttached; } }

        /// <summary>
        /// Opens the first module found; false when none is attached or it does not open.
        /// </summary>
        public bool Connect()
        {
            CoSiDevice[] found = CoSiDevice.GetDevices();
            if (found.Length == 0 || !found[0].Open())
                return false;
            device = found[0];
            return true;
        }

        public void Disconnect()
        {
            if (device != null)
                device.Close();
            device = null;
        }
    }
}
