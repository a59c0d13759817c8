/*
 * Checks how FormMain lets the user choose a car. Each test opens a main window and picks a
 * manufacturer, a model and a modification by their shown text in three list views. It then reads
 * back the info labels, the mode tree and the values in the parameters panel. One test builds a
 * ParametersPanel by itself to see which parameters still lack a value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ESMConfigurator.Tests
{
    public class CarTests
    {
        static void Select(FormMain form, string list, string text)
        {
            // First throws when no item has that text, so a misspelled name fails the test instead
            // of leaving the list unselected.
            Form.Get<ListView>(form, list).Items.Cast<ListViewItem>().First(i => i.Text == text).Selected = true;
        }

        static FormMain Selected(string manufacturer, string model, string modification)
        {
            // Loaded without a module file clears ESM_MODULE, so no module is attached and only
            // the car database is used.
            FormMain form = Form.Loaded();
            Select(form, "listViewManufacturiers", manufacturer);
            Select(form, "listViewModels", model);
            Select(form, "listViewModifications", modification);
            return form;
        }

        [Fact]
        public void ChoosingTheCarShowsItsModeTreeAndParameterValues()
        {
            using (FormMain form = Selected("Avenor", "Avenor S4", "S4 2.0 (2008-2012)"))
            {
                Assert.Equal("S4 2.0 (2008-2012)", form.modification.Name);
                Assert.Contains("9-16 V", Form.Get<Label>(form, "labelInfo").Text);
                TreeView tree = Form.Get<TreeView>(form, "moduleTreeView");
                // Two top nodes, Inputs and Timing, are expected for this modification's mode.
                Assert.Equal(new[] { "Inputs", "Timing" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                ParametersPanel panel = Form.Get<ParametersPanel>(form, "paramsPanel");
                // Indexes 0 and 1 are the first two parameters of the group the panel shows before
                // any tree node is picked.
                Assert.Equal(0u, panel.GetParameterValue(0));
                // The adapter forces the output mode to Impulse, whatever the default is.
                Assert.Equal(1u, panel.GetParameterValue(1));
                // Picking the second node, Timing, switches the panel to that group, so index 1 is
                // now Stop delay, with value 2.
                tree.SelectedNode = tree.Nodes[1];
                Assert.Equal("Stop delay", panel.Parameters.Param[1].Name);
                Assert.Equal(2u, panel.GetParameterValue(1));
            }
        }

        [Fact]
        public void UnsupportedModificationIsSaidAndLeavesTheSettingsDisabled()
        {
            using (FormMain form = Selected("Borelli", "Borelli B3", "B3 Hybrid (2019-)"))
            {
                Assert.Contains("not supported", Form.Get<Label>(form, "labelInfo").Text);
                // An empty mode tree and a disabled apply button are what this test takes as
                // disabled settings.
                Assert.Empty(Form.Get<TreeView>(form, "moduleTreeView").Nodes);
                Assert.False(Form.Get<Button>(form, "paramButtonApply").Enabled);
            }
        }

        [Fact]
        public void ModificationWithoutAdapterUsesThatOfItsBaseModification()
        {
            using (FormMain form = Selected("Avenor", "Avenor S4", "S4 1.8 (2008-2012)"))
            {
                // The programming label names the base modification whose adapter is borrowed, and
                // that mode gives the same two groups.
                Assert.Equal("Adapter AD1, as for S4 2.0 (2008-2012)", Form.Get<Label>(form, "labelProgrammingInfo").Text);
                Assert.Equal(2, Form.Get<TreeView>(form, "moduleTreeView").Nodes.Count);
            }
        }

        [Fact]
        public void ParametersWithoutValueAreListed()
        {
            // One shared Option is enough, because the test only checks whether each Param has a
            // value set.
            Xml2CSharp.Option on = new Xml2CSharp.Option { Name = "On", Value = 1 };
            Xml2CSharp.Param first = new Xml2CSharp.Param { Name = "First", Option = new List<Xml2CSharp.Option> { on } };
            Xml2CSharp.Param second = new Xml2CSharp.Param { Name = "Second", Option = new List<Xml2CSharp.Option> { on } };
            using (ParametersPanel panel = new ParametersPanel())
            {
                panel.Parameters = new Xml2CSharp.Params { Param = new List<Xml2CSharp.Param> { first, second } };
                panel.ShowParametersPanel(true, 100, 100, true);
                panel.SetParameterValue(first, on, true);
                // The list starts null and is passed by ref, so the panel supplies the list, which
                // after this check holds only Second.
                List<string> undefined = null;
                Assert.False(panel.IsAllParametersDefined(ref undefined));
                Assert.Equal(new[] { "Second" }, undefined);
                panel.SetParameterValue(second, on, true);
                // Clearing keeps Second, left from the first check, out of the second check's
                // result.
                undefined.Clear();
                Assert.True(panel.IsAllParametersDefined(ref undefined));
            }
        }
    }
}
