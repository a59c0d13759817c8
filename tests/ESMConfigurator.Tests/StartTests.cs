/*
 * Opens the main window without a module and checks its layout. It also checks that two menu items
 * both show the one Service window, and that disposing both windows empties their component
 * containers.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ESMConfigurator.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHasItsControlsAndItsMenuShowsTheServiceWindow()
        {
            using (FormMain form = Form.Loaded())
            {
                MenuStrip menu = Form.Get<MenuStrip>(form, "menuStrip");
                Assert.Same(menu, form.MainMenuStrip);
                Assert.Contains(Form.Get<ListView>(form, "listViewManufacturiers"), Form.Get<Panel>(form, "panelCar").Controls.Cast<Control>());
                Service service = Form.Get<Service>(form, "serviceForm");
                Assert.False(service.Visible);
                // Either menu item shows the same Service instance.
                Form.Get<ToolStripMenuItem>(form, "eSMFwViewToolStripMenuItem").PerformClick();
                Assert.True(service.Visible);
                // Closing only hides the Service window and does not dispose it, so the second
                // menu item can show it again.
                service.Close();
                Assert.False(service.IsDisposed);
                Form.Get<ToolStripMenuItem>(form, "viewStatToolStripMenuItem").PerformClick();
                Assert.True(service.Visible);
                // Closing for good frees each window and its designer components (timers, dialogs).
                service.Dispose();
                form.Dispose();
                Assert.True(service.IsDisposed && form.IsDisposed);
                Assert.Empty(Form.Get<IContainer>(service, "components").Components);
                Assert.Empty(Form.Get<IContainer>(form, "components").Components);
            }
        }
    }
}
