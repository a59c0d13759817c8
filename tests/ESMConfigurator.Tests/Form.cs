using System;
using System.Reflection;
using System.Windows.Forms;
using ESMConfigurator;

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

        /// <summary>
        /// A main window, loaded as Application.Run loads it.
        /// </summary>
        public static FormMain Loaded()
        {
            FormMain form = new FormMain();
            Call(form, "FormMain_Load", form, EventArgs.Empty);
            return form;
        }
    }
}
