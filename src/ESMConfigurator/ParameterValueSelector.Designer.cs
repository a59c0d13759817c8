using System.Collections.Generic;

namespace ESMConfigurator
{
    partial class ParameterValueSelector
    {
        private System.Windows.Forms.Label ParameterValueSelector_headerText;
        private System.Windows.Forms.Label ParameterValueSelector_statusText;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// The controls and setValue bindings made for the parameters, so that they can be
        /// removed or reloaded together.
        /// </summary>
        private List<object> IocUL4StJx = new List<object>();

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ParameterValueSelector_headerText = new System.Windows.Forms.Label();
            this.ParameterValueSelector_statusText = new System.Windows.Forms.Label();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.valuePanel = new System.Windows.Forms.Panel();
            this.infoLabel = new System.Windows.Forms.Label();
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.ParameterValueSelector_headerText.Font = new System.Drawing.Font("Verdana", 12, System.Drawing.FontStyle.Bold);
            this.ParameterValueSelector_headerText.SetBounds(5, 5, 600, 22);
            this.ParameterValueSelector_statusText.SetBounds(5, 28, 600, 18);
            this.groupBox.SetBounds(5, 50, 600, 340);
            this.valuePanel.Controls.Add(this.infoLabel);
            this.valuePanel.Controls.Add(this.previousButton);
            this.valuePanel.Controls.Add(this.nextButton);
            this.valuePanel.Controls.Add(this.okButton);
            this.valuePanel.Controls.Add(this.cancelButton);
            this.valuePanel.Controls.Add(this.closeButton);
            this.valuePanel.SetBounds(5, 395, 600, 55);
            this.infoLabel.SetBounds(0, 0, 600, 18);
            this.previousButton.SetBounds(0, 22, 100, 28);
            this.previousButton.Text = "<<";
            this.previousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            this.nextButton.SetBounds(105, 22, 100, 28);
            this.nextButton.Text = Language.Langue.txt_word_next;
            this.nextButton.Click += new System.EventHandler(this.NextButton_Click);
            this.okButton.SetBounds(390, 22, 100, 28);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            this.cancelButton.SetBounds(495, 22, 100, 28);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.closeButton.SetBounds(570, 0, 25, 20);
            this.closeButton.Text = "X";
            this.closeButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.Controls.Add(this.ParameterValueSelector_headerText);
            this.Controls.Add(this.ParameterValueSelector_statusText);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.valuePanel);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Size = new System.Drawing.Size(610, 455);
        }
    }
}
