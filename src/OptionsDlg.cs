/*
 * Lets the user edit the shared GlobalOptions settings: save prefix, window height, shuffle choice
 * and count, and thumbnail prefix and size. The constructor builds the controls, replaces their
 * texts through Language lookups, then copies the current GlobalOptions values into them.
 * OkButtonClick writes every control back to GlobalOptions and closes. CancelButtonClick closes
 * without writing, so any edits are dropped.
 */
namespace SolreVex
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Lang;
    
    
    public class OptionsDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.NumericUpDown shuffleCounter;
        
        private System.Windows.Forms.Button cancelButton;
        
        private System.Windows.Forms.GroupBox otherGroupBox;
        
        private System.Windows.Forms.Label otherLabel1;
        
        private System.Windows.Forms.Button okButton;
        
        private System.Windows.Forms.RadioButton shuffleNoRadioButton;
        
        private System.Windows.Forms.NumericUpDown thumbWidth;
        
        private System.Windows.Forms.Label thumbLabel3;
        
        private System.Windows.Forms.NumericUpDown otherHeight;
        
        private System.Windows.Forms.GroupBox thumbGroupBox;
        
        private System.Windows.Forms.Label copyLabel2;
        
        private System.Windows.Forms.Label copyLabel3;
        
        private System.Windows.Forms.Label copyLabel1;
        
        private System.Windows.Forms.Label thumbLabel1;
        
        private System.Windows.Forms.Label thumbLabel2;
        
        private System.Windows.Forms.TextBox savePraefixBox;
        
        private System.Windows.Forms.RadioButton shuffleYesRadioButton;
        
        private System.Windows.Forms.GroupBox copyGroupBox;
        
        private System.Windows.Forms.NumericUpDown thumbHeight;
        
        private System.Windows.Forms.GroupBox saveGroupBox;
        
        private System.Windows.Forms.TextBox thumbPraefixBox;
        
        private System.Windows.Forms.Label saveLabel1;
        
        /// <summary>
        /// Replaced with a fresh Language object on each UpdateUI call; it is used only to look up
        /// control texts.
        /// </summary>
        private Lang.Language lang;

        /// <summary>
        /// Stays null unless something assigns it, which is why Dispose tests it before disposing.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        public OptionsDlg()
        {
            // Must run first, because UpdateUI and the value loading below both use controls that
            // are created here.
            InitializeComponent();
            // Changes only captions, so the values loaded next are not affected by it.
            UpdateUI();
            this.savePraefixBox.Text = GlobalOptions.SAVEPRAEFIX;
            // The spin boxes run from 0 to 32767, the range of the stored options (Int16).
            this.otherHeight.Value = GlobalOptions.CORRECTHEIGHT;
            // Both buttons are set explicitly, so the designer default of No checked is overridden
            // whenever SHUFFLE is true.
            if (GlobalOptions.SHUFFLE)
            {
                this.shuffleYesRadioButton.Checked = true;
                this.shuffleNoRadioButton.Checked = false;
            }
            else
            {
                this.shuffleYesRadioButton.Checked = false;
                this.shuffleNoRadioButton.Checked = true;
            }
            // Like the other spin boxes, this one is limited to 0 through 32767.
            this.shuffleCounter.Value = GlobalOptions.SHUFFLECOUNTER;
            this.thumbPraefixBox.Text = GlobalOptions.THUMBPRAEFIX;
            this.thumbWidth.Value = GlobalOptions.THUMBWIDTH;
            this.thumbHeight.Value = GlobalOptions.THUMBHEIGHT;

        }

        /// <summary>
        /// Disposes the component container only when called with disposing true, then always
        /// passes the call on to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets English default texts, which UpdateUI later replaces. Every SuspendLayout and
        /// BeginInit call made at the start is matched by a ResumeLayout or EndInit call at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsDlg));
            this.saveLabel1 = new System.Windows.Forms.Label();
            this.thumbPraefixBox = new System.Windows.Forms.TextBox();
            this.saveGroupBox = new System.Windows.Forms.GroupBox();
            this.savePraefixBox = new System.Windows.Forms.TextBox();
            this.thumbHeight = new System.Windows.Forms.NumericUpDown();
            this.copyGroupBox = new System.Windows.Forms.GroupBox();
            this.copyLabel1 = new System.Windows.Forms.Label();
            this.copyLabel3 = new System.Windows.Forms.Label();
            this.copyLabel2 = new System.Windows.Forms.Label();
            this.shuffleCounter = new System.Windows.Forms.NumericUpDown();
            this.shuffleNoRadioButton = new System.Windows.Forms.RadioButton();
            this.shuffleYesRadioButton = new System.Windows.Forms.RadioButton();
            this.thumbLabel2 = new System.Windows.Forms.Label();
            this.thumbLabel1 = new System.Windows.Forms.Label();
            this.thumbGroupBox = new System.Windows.Forms.GroupBox();
            this.thumbWidth = new System.Windows.Forms.NumericUpDown();
            this.thumbLabel3 = new System.Windows.Forms.Label();
            this.otherHeight = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.otherLabel1 = new System.Windows.Forms.Label();
            this.otherGroupBox = new System.Windows.Forms.GroupBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.thumbHeight)).BeginInit();
            this.copyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.shuffleCounter)).BeginInit();
            this.thumbGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.thumbWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherHeight)).BeginInit();
            this.otherGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // saveLabel1
            //
            this.saveLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveLabel1.Location = new System.Drawing.Point(16, 35);
            this.saveLabel1.Name = "saveLabel1";
            this.saveLabel1.Size = new System.Drawing.Size(48, 24);
            this.saveLabel1.TabIndex = 3;
            this.saveLabel1.Text = "Praefix:";
            this.saveLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // thumbPraefixBox
            //
            this.thumbPraefixBox.Location = new System.Drawing.Point(72, 32);
            this.thumbPraefixBox.Name = "thumbPraefixBox";
            this.thumbPraefixBox.Size = new System.Drawing.Size(88, 20);
            this.thumbPraefixBox.TabIndex = 5;
            this.thumbPraefixBox.Text = "";
            //
            // saveGroupBox
            //
            this.saveGroupBox.Controls.Add(this.saveLabel1);
            this.saveGroupBox.Controls.Add(this.savePraefixBox);
            this.saveGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.saveGroupBox.Location = new System.Drawing.Point(16, 16);
            this.saveGroupBox.Name = "saveGroupBox";
            this.saveGroupBox.Size = new System.Drawing.Size(256, 112);
            this.saveGroupBox.TabIndex = 9;
            this.saveGroupBox.TabStop = false;
            this.saveGroupBox.Text = "Save";
            //
            // savePraefixBox
            //
            this.savePraefixBox.Location = new System.Drawing.Point(72, 32);
            this.savePraefixBox.Name = "savePraefixBox";
            this.savePraefixBox.Size = new System.Drawing.Size(96, 20);
            this.savePraefixBox.TabIndex = 1;
            this.savePraefixBox.Text = "";
            //
            // thumbHeight
            //
            this.thumbHeight.Location = new System.Drawing.Point(184, 72);
            this.thumbHeight.Maximum = new decimal(new int[] {32767, 0, 0, 0});
            this.thumbHeight.Name = "thumbHeight";
            this.thumbHeight.Size = new System.Drawing.Size(48, 20);
            this.thumbHeight.TabIndex = 9;
            this.thumbHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // copyGroupBox
            //
            this.copyGroupBox.Controls.Add(this.copyLabel1);
            this.copyGroupBox.Controls.Add(this.copyLabel3);
            this.copyGroupBox.Controls.Add(this.copyLabel2);
            this.copyGroupBox.Controls.Add(this.shuffleCounter);
            this.copyGroupBox.Controls.Add(this.shuffleNoRadioButton);
            this.copyGroupBox.Controls.Add(this.shuffleYesRadioButton);
            this.copyGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyGroupBox.Location = new System.Drawing.Point(16, 152);
            this.copyGroupBox.Name = "copyGroupBox";
            this.copyGroupBox.Size = new System.Drawing.Size(256, 96);
            this.copyGroupBox.TabIndex = 7;
            this.copyGroupBox.TabStop = false;
            this.copyGroupBox.Text = "Copy or move";
            //
            // copyLabel1
            //
            this.copyLabel1.Location = new System.Drawing.Point(16, 27);
            this.copyLabel1.Name = "copyLabel1";
            this.copyLabel1.Size = new System.Drawing.Size(64, 24);
            this.copyLabel1.TabIndex = 7;
            this.copyLabel1.Text = "Shuffle?";
            //
            // copyLabel3
            //
            this.copyLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyLabel3.Location = new System.Drawing.Point(160, 64);
            this.copyLabel3.Name = "copyLabel3";
            this.copyLabel3.Size = new System.Drawing.Size(48, 16);
            this.copyLabel3.TabIndex = 6;
            this.copyLabel3.Text = "times";
            //
            // copyLabel2
            //
            this.copyLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyLabel2.Location = new System.Drawing.Point(16, 64);
            this.copyLabel2.Name = "copyLabel2";
            this.copyLabel2.Size = new System.Drawing.Size(48, 16);
            this.copyLabel2.TabIndex = 5;
            this.copyLabel2.Text = "Shuffle";
            this.copyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // shuffleCounter
            //
            this.shuffleCounter.Location = new System.Drawing.Point(88, 64);
            this.shuffleCounter.Maximum = new decimal(new int[] {32767, 0, 0, 0});
            this.shuffleCounter.Name = "shuffleCounter";
            this.shuffleCounter.Size = new System.Drawing.Size(48, 20);
            this.shuffleCounter.TabIndex = 4;
            this.shuffleCounter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // shuffleNoRadioButton
            //
            this.shuffleNoRadioButton.Checked = true;
            this.shuffleNoRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.shuffleNoRadioButton.Location = new System.Drawing.Point(176, 24);
            this.shuffleNoRadioButton.Name = "shuffleNoRadioButton";
            this.shuffleNoRadioButton.Size = new System.Drawing.Size(48, 24);
            this.shuffleNoRadioButton.TabIndex = 1;
            this.shuffleNoRadioButton.TabStop = true;
            this.shuffleNoRadioButton.Text = "No";
            //
            // shuffleYesRadioButton
            //
            this.shuffleYesRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.shuffleYesRadioButton.Location = new System.Drawing.Point(88, 24);
            this.shuffleYesRadioButton.Name = "shuffleYesRadioButton";
            this.shuffleYesRadioButton.Size = new System.Drawing.Size(48, 24);
            this.shuffleYesRadioButton.TabIndex = 0;
            this.shuffleYesRadioButton.Text = "Yes";
            //
            // thumbLabel2
            //
            this.thumbLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.thumbLabel2.Location = new System.Drawing.Point(16, 75);
            this.thumbLabel2.Name = "thumbLabel2";
            this.thumbLabel2.Size = new System.Drawing.Size(48, 16);
            this.thumbLabel2.TabIndex = 6;
            this.thumbLabel2.Text = "Width:";
            this.thumbLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // thumbLabel1
            //
            this.thumbLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.thumbLabel1.Location = new System.Drawing.Point(16, 35);
            this.thumbLabel1.Name = "thumbLabel1";
            this.thumbLabel1.Size = new System.Drawing.Size(48, 16);
            this.thumbLabel1.TabIndex = 4;
            this.thumbLabel1.Text = "Praefix:";
            this.thumbLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // thumbGroupBox
            //
            this.thumbGroupBox.Controls.Add(this.thumbHeight);
            this.thumbGroupBox.Controls.Add(this.thumbWidth);
            this.thumbGroupBox.Controls.Add(this.thumbLabel3);
            this.thumbGroupBox.Controls.Add(this.thumbLabel2);
            this.thumbGroupBox.Controls.Add(this.thumbPraefixBox);
            this.thumbGroupBox.Controls.Add(this.thumbLabel1);
            this.thumbGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.thumbGroupBox.Location = new System.Drawing.Point(312, 16);
            this.thumbGroupBox.Name = "thumbGroupBox";
            this.thumbGroupBox.Size = new System.Drawing.Size(256, 112);
            this.thumbGroupBox.TabIndex = 8;
            this.thumbGroupBox.TabStop = false;
            this.thumbGroupBox.Text = "Thumbnails";
            //
            // thumbWidth
            //
            this.thumbWidth.Location = new System.Drawing.Point(72, 72);
            this.thumbWidth.Maximum = new decimal(new int[] {32767, 0, 0, 0});
            this.thumbWidth.Name = "thumbWidth";
            this.thumbWidth.Size = new System.Drawing.Size(48, 20);
            this.thumbWidth.TabIndex = 8;
            this.thumbWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // thumbLabel3
            //
            this.thumbLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.thumbLabel3.Location = new System.Drawing.Point(144, 75);
            this.thumbLabel3.Name = "thumbLabel3";
            this.thumbLabel3.Size = new System.Drawing.Size(40, 16);
            this.thumbLabel3.TabIndex = 7;
            this.thumbLabel3.Text = "Height:";
            this.thumbLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // otherHeight
            //
            this.otherHeight.Location = new System.Drawing.Point(144, 24);
            this.otherHeight.Maximum = new decimal(new int[] {32767, 0, 0, 0});
            this.otherHeight.Name = "otherHeight";
            this.otherHeight.Size = new System.Drawing.Size(48, 20);
            this.otherHeight.TabIndex = 4;
            this.otherHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // okButton
            //
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(184, 280);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 40);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            //
            // otherLabel1
            //
            this.otherLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.otherLabel1.Location = new System.Drawing.Point(16, 27);
            this.otherLabel1.Name = "otherLabel1";
            this.otherLabel1.Size = new System.Drawing.Size(120, 16);
            this.otherLabel1.TabIndex = 2;
            this.otherLabel1.Text = "Fix window height:";
            this.otherLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // otherGroupBox
            //
            this.otherGroupBox.Controls.Add(this.otherLabel1);
            this.otherGroupBox.Controls.Add(this.otherHeight);
            this.otherGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.otherGroupBox.Location = new System.Drawing.Point(312, 152);
            this.otherGroupBox.Name = "otherGroupBox";
            this.otherGroupBox.Size = new System.Drawing.Size(256, 96);
            this.otherGroupBox.TabIndex = 10;
            this.otherGroupBox.TabStop = false;
            this.otherGroupBox.Text = "Other";
            //
            // cancelButton
            //
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(320, 280);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 40);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            //
            // OptionsDlg
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(578, 360);
            this.Controls.Add(this.otherGroupBox);
            this.Controls.Add(this.saveGroupBox);
            this.Controls.Add(this.thumbGroupBox);
            this.Controls.Add(this.copyGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OptionsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.TopMost = true;
            this.saveGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.thumbHeight)).EndInit();
            this.copyGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.shuffleCounter)).EndInit();
            this.thumbGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.thumbWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherHeight)).EndInit();
            this.otherGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Writes all six settings with no validation. For example, an empty prefix box stores an
        /// empty string.
        /// </summary>
        private void OkButtonClick(object sender, System.EventArgs e)
        {
            GlobalOptions.SAVEPRAEFIX = this.savePraefixBox.Text;
            // The control range of 0 to 32767 fits Int16, and with no decimal places the value
            // converts unchanged, for example 42 becomes 42.
            GlobalOptions.CORRECTHEIGHT = System.Convert.ToInt16(this.otherHeight.Value);
            // SHUFFLE becomes true only when Yes is checked. Every other state stores false.
            if (this.shuffleYesRadioButton.Checked)
            {
                GlobalOptions.SHUFFLE = true;
            }
            else
            {
                GlobalOptions.SHUFFLE = false;
            }
            // The same Int16 conversion is used for the shuffle count and both thumbnail sizes.
            GlobalOptions.SHUFFLECOUNTER = System.Convert.ToInt16(this.shuffleCounter.Value);
            GlobalOptions.THUMBPRAEFIX = this.thumbPraefixBox.Text;
            GlobalOptions.THUMBWIDTH = System.Convert.ToInt16(this.thumbWidth.Value);
            GlobalOptions.THUMBHEIGHT = System.Convert.ToInt16(this.thumbHeight.Value);
            // Runs only after all settings are written, so closing never leaves GlobalOptions
            // partly updated.
            this.Close();
        }
        
        /// <summary>
        /// Leaves GlobalOptions untouched. If the form is opened again, the constructor reloads the
        /// stored values.
        /// </summary>
        private void CancelButtonClick(object sender, System.EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Internal so the captions can be refreshed again after construction. Each text comes from
        /// the Language indexer, looked up with a string key.
        /// </summary>
        internal void UpdateUI()
        {
            this.lang = new Language();
            this.Text = this.lang["options"];
            this.okButton.Text = this.lang["optionsOK"];
            this.cancelButton.Text = this.lang["optionsCancel"];
            this.shuffleYesRadioButton.Text = this.lang["shuffleYesRadioButton"];
            this.shuffleNoRadioButton.Text = this.lang["shuffleNoRadioButton"];
            this.thumbGroupBox.Text = this.lang["optionsThumbGroup"];
            this.thumbLabel1.Text = this.lang["optionsThumbLabel1"];
            this.thumbLabel2.Text = this.lang["optionsThumbLabel2"];
            this.thumbLabel3.Text = this.lang["optionsThumbLabel3"];
            this.saveGroupBox.Text = this.lang["optionsSaveGroupBox"];
            this.otherLabel1.Text = this.lang["optionsOtherLabel1"];
            this.saveLabel1.Text = this.lang["optionsSaveLabel1"];
            this.copyGroupBox.Text = this.lang["optionsCopyGroupBox"];
            this.saveGroupBox.Text = this.lang["optionsSaveGroupBox"];
            this.otherGroupBox.Text = this.lang["optionsOtherGroupBox"];
            this.copyLabel1.Text = this.lang["optionsCopyLabel1"];
            this.copyLabel2.Text = this.lang["optionsCopyLabel2"];
            this.copyLabel3.Text = this.lang["optionsCopyLabel3"];
        }
    }
}
