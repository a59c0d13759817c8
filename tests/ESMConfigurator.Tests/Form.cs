using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ESMConfigurator;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ESMConfigurator.Tests
{
    /// <summary>
    /// Reaches a form's controls and handlers as the form itself joins them.
    /// </summary>
    static class Form
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, All).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, All).SetValue(owner, value);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, All).Invoke(owner, args);
        }

        public static readonly string ModuleFile = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/module.txt"));

        /// <summary>
        /// A main window, shown as Application.Run shows it, with the module file attached
        /// (none for null) and the device timer's first tick done.
        /// </summary>
        public static FormMain Loaded(string moduleFile = null)
        {
            Environment.SetEnvironmentVariable(PortAPILib.CoSiDevice.ModuleVariable, moduleFile);
            FormMain form = new FormMain();
            form.Show();
            Call(form, "timerDevice_Tick", form, EventArgs.Empty);
            return form;
        }

        public static string Log(FormMain form)
        {
            return Get<TextBox>(form, "textBoxLog").Text;
        }

        /// <summary>
        /// The settings flash as the module answers it.
        /// </summary>
        public static byte[] ModuleFlash(FormMain form)
        {
            byte[] flash;
            form.device.Exchange((byte)FormMain.DeviceCmd.CMD_READ_FLASH, new byte[0], out flash);
            return flash;
        }
    }
}
