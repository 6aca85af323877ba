/*
 * A rename dialog: the user ticks options, fills in text boxes and sets spin boxes, and the Rename
 * button packs these values into a RenameObject passed to every RenameClick subscriber. The
 * constructor builds the controls, lets FormPosition read the saved layout, then calls UpdateUI to
 * replace the built-in English captions and case-mode entries with Language strings. Closing the
 * window and OnExit both save the layout through the same FormPosition and then dispose the form.
 */
namespace SolreVex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using Lang;
    
    public class RenameDlg : Form
    {
        private Label label;
        private RadioButton radioButton2;
        private GroupBox groupBox;
        private RadioButton radioButton1;
        private NumericUpDown numericUpDown4;
        private Label label2;
        private ComboBox comboBox1;
        private TextBox textBox4;
        private CheckBox checkBox1;
        private TextBox textBox1;
        private Label label3;
        private TextBox textBox3;
        private TextBox textBox2;
        private GroupBox specialsGroupBox;
        private CheckBox checkBox3;
        private NumericUpDown numericUpDown1;
        private Button RenameButton;
        private NumericUpDown numericUpDown3;
        private NumericUpDown numericUpDown2;
        private CheckBox checkBox6;
        private CheckBox checkBox7;
        private CheckBox checkBox4;
        private CheckBox checkBox5;
        private CheckBox checkBox2;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private NumericUpDown numericUpDown5;
        private Language lang;
        internal delegate void RenameDelegate(RenameObject renameObj);
        /// <summary>
        /// Backing field for RenameClick. RenameButtonClick invokes it without a null check, so at
        /// least one handler must be attached before the button is clicked.
        /// </summary>
        private RenameDelegate renameHandler;
        private FormPosition posForm;



        internal event RenameDelegate RenameClick
        {
            add
            {
                this.renameHandler += value;
            }
            remove
            {
                this.renameHandler -= value;
            }
        }
        /// <summary>
        /// The three English combo entries added here last only until UpdateUI clears and re-adds
        /// them at the end of this constructor. Left and Top are set before GetDesignFromXML runs,
        /// and StartPosition is Manual, so these coordinates are used as given.
        /// </summary>
        internal RenameDlg()
        {
            this.InitializeComponent();
            comboBox1.Items.Add("lowercase");
            comboBox1.Items.Add("UPPERCASE");
            comboBox1.Items.Add("Title Case");
            this.comboBox1.SelectedIndex = 0;
            this.Left = 530;
            this.Top = 440;
            // Subscribing here saves the layout whenever the user closes the window.
            this.Closing += this.OnClosing;
            this.posForm = new FormPosition(this);
            this.posForm.GetDesignFromXML();
            this.UpdateUI();
        }

        /// <summary>
        /// Every spin box except numericUpDown1 has a minimum and default of 1. numericUpDown1, the
        /// number to start counting from, is capped at 10000 and keeps the NumericUpDown default
        /// minimum of 0.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(RenameDlg));
            this.numericUpDown5 = new NumericUpDown();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.checkBox2 = new CheckBox();
            this.checkBox5 = new CheckBox();
            this.checkBox4 = new CheckBox();
            this.checkBox7 = new CheckBox();
            this.checkBox6 = new CheckBox();
            this.numericUpDown2 = new NumericUpDown();
            this.numericUpDown3 = new NumericUpDown();
            this.RenameButton = new Button();
            this.numericUpDown1 = new NumericUpDown();
            this.checkBox3 = new CheckBox();
            this.specialsGroupBox = new GroupBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.label3 = new Label();
            this.textBox1 = new TextBox();
            this.checkBox1 = new CheckBox();
            this.textBox4 = new TextBox();
            this.comboBox1 = new ComboBox();
            this.label2 = new Label();
            this.numericUpDown4 = new NumericUpDown();
            this.radioButton1 = new RadioButton();
            this.groupBox = new GroupBox();
            this.radioButton2 = new RadioButton();
            this.label = new Label();
            this.numericUpDown5.BeginInit();
            this.numericUpDown2.BeginInit();
            this.numericUpDown3.BeginInit();
            this.numericUpDown1.BeginInit();
            this.specialsGroupBox.SuspendLayout();
            this.numericUpDown4.BeginInit();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            this.numericUpDown5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDown5.Location = new Point(249, 113);
            this.numericUpDown5.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown5.Name = "numericUpDown5";
            this.numericUpDown5.Size = new Size(48, 20);
            this.numericUpDown5.TabIndex = 23;
            this.numericUpDown5.TextAlign = HorizontalAlignment.Center;
            this.numericUpDown5.Value = new decimal(new int[] {1, 0, 0, 0});
            this.label4.FlatStyle = FlatStyle.System;
            this.label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.Location = new Point(185, 82);
            this.label4.Name = "label4";
            this.label4.Size = new Size(32, 17);
            this.label4.TabIndex = 18;
            this.label4.Text = "with";
            this.label5.FlatStyle = FlatStyle.System;
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label5.Location = new Point(378, 82);
            this.label5.Name = "label5";
            this.label5.Size = new Size(32, 16);
            this.label5.TabIndex = 20;
            this.label5.Text = "times";
            this.label6.FlatStyle = FlatStyle.System;
            this.label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label6.Location = new Point(188, 116);
            this.label6.Name = "label6";
            this.label6.Size = new Size(64, 16);
            this.label6.TabIndex = 21;
            this.label6.Text = "at position";
            this.label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label7.Location = new Point(311, 115);
            this.label7.Name = "label7";
            this.label7.Size = new Size(32, 16);
            this.label7.TabIndex = 25;
            this.checkBox2.FlatStyle = FlatStyle.System;
            this.checkBox2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox2.Location = new Point(8, 48);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(136, 16);
            this.checkBox2.TabIndex = 4;
            this.checkBox2.Text = "Number Files: Start at";
            this.checkBox5.FlatStyle = FlatStyle.System;
            this.checkBox5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox5.Location = new Point(8, 152);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new Size(136, 24);
            this.checkBox5.TabIndex = 7;
            this.checkBox5.Text = "Change Filename to";
            this.checkBox4.FlatStyle = FlatStyle.System;
            this.checkBox4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox4.Location = new Point(8, 116);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new Size(96, 18);
            this.checkBox4.TabIndex = 6;
            this.checkBox4.Text = "Insert";
            this.checkBox7.FlatStyle = FlatStyle.System;
            this.checkBox7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox7.Location = new Point(8, 48);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new Size(144, 16);
            this.checkBox7.TabIndex = 1;
            this.checkBox7.Text = "Include subfolders";
            this.checkBox6.FlatStyle = FlatStyle.System;
            this.checkBox6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox6.Location = new Point(8, 24);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new Size(144, 16);
            this.checkBox6.TabIndex = 0;
            this.checkBox6.Text = "All files in folder";
            this.checkBox6.CheckedChanged += new EventHandler(this.checkBox6_CheckedChanged);
            this.numericUpDown2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDown2.Location = new Point(263, 46);
            this.numericUpDown2.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new Size(48, 20);
            this.numericUpDown2.TabIndex = 12;
            this.numericUpDown2.TextAlign = HorizontalAlignment.Center;
            this.numericUpDown2.Value = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDown3.Location = new Point(345, 46);
            this.numericUpDown3.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown3.Name = "numericUpDown3";
            this.numericUpDown3.Size = new Size(48, 20);
            this.numericUpDown3.TabIndex = 13;
            this.numericUpDown3.TextAlign = HorizontalAlignment.Center;
            this.numericUpDown3.Value = new decimal(new int[] {1, 0, 0, 0});
            this.RenameButton.FlatStyle = FlatStyle.System;
            this.RenameButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.RenameButton.Location = new Point(152, 208);
            this.RenameButton.Name = "RenameButton";
            this.RenameButton.Size = new Size(104, 56);
            this.RenameButton.TabIndex = 0;
            this.RenameButton.Text = "Rename";
            this.RenameButton.Click += new EventHandler(this.RenameButtonClick);
            this.numericUpDown1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDown1.Location = new Point(137, 46);
            this.numericUpDown1.Maximum = new decimal(new int[] {10000, 0, 0, 0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(48, 20);
            this.numericUpDown1.TabIndex = 10;
            this.numericUpDown1.TextAlign = HorizontalAlignment.Center;
            this.checkBox3.FlatStyle = FlatStyle.System;
            this.checkBox3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox3.Location = new Point(8, 82);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new Size(72, 16);
            this.checkBox3.TabIndex = 5;
            this.checkBox3.Text = "Replace";
            this.specialsGroupBox.Controls.Add(this.checkBox7);
            this.specialsGroupBox.Controls.Add(this.checkBox6);
            this.specialsGroupBox.FlatStyle = FlatStyle.System;
            this.specialsGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.specialsGroupBox.Location = new Point(288, 192);
            this.specialsGroupBox.Name = "specialsGroupBox";
            this.specialsGroupBox.Size = new Size(160, 80);
            this.specialsGroupBox.TabIndex = 26;
            this.specialsGroupBox.TabStop = false;
            this.specialsGroupBox.Text = "Specials";
            this.textBox2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox2.Location = new Point(72, 80);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(104, 20);
            this.textBox2.TabIndex = 17;
            this.textBox2.Text = "";
            this.textBox3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox3.Location = new Point(216, 80);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(96, 20);
            this.textBox3.TabIndex = 19;
            this.textBox3.Text = "";
            this.label3.FlatStyle = FlatStyle.System;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.Location = new Point(400, 48);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 16);
            this.label3.TabIndex = 16;
            this.label3.Text = "digits";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.textBox1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox1.Location = new Point(114, 15);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(144, 20);
            this.textBox1.TabIndex = 3;
            this.textBox1.Text = "";
            this.checkBox1.FlatStyle = FlatStyle.System;
            this.checkBox1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkBox1.Location = new Point(8, 17);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(104, 16);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "Rename File to";
            this.textBox4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox4.Location = new Point(72, 113);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Size(104, 20);
            this.textBox4.TabIndex = 22;
            this.textBox4.Text = "";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.comboBox1.Location = new Point(136, 154);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(144, 21);
            this.comboBox1.TabIndex = 24;
            this.label2.FlatStyle = FlatStyle.System;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(312, 48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(32, 16);
            this.label2.TabIndex = 15;
            this.label2.Text = "use";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            this.numericUpDown4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDown4.Location = new Point(320, 80);
            this.numericUpDown4.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown4.Name = "numericUpDown4";
            this.numericUpDown4.Size = new Size(48, 20);
            this.numericUpDown4.TabIndex = 9;
            this.numericUpDown4.TextAlign = HorizontalAlignment.Center;
            this.numericUpDown4.Value = new decimal(new int[] {1, 0, 0, 0});
            this.radioButton1.Checked = true;
            this.radioButton1.FlatStyle = FlatStyle.System;
            this.radioButton1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioButton1.Location = new Point(8, 24);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(80, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Folder 1";
            this.groupBox.Controls.Add(this.radioButton2);
            this.groupBox.Controls.Add(this.radioButton1);
            this.groupBox.FlatStyle = FlatStyle.System;
            this.groupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.groupBox.Location = new Point(16, 192);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(104, 80);
            this.groupBox.TabIndex = 8;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Rename in";
            this.radioButton2.FlatStyle = FlatStyle.System;
            this.radioButton2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioButton2.Location = new Point(8, 48);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(72, 24);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "Folder 2";
            this.label.FlatStyle = FlatStyle.System;
            this.label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label.ImageAlign = ContentAlignment.MiddleLeft;
            this.label.Location = new Point(192, 48);
            this.label.Name = "label";
            this.label.Size = new Size(72, 16);
            this.label.TabIndex = 14;
            this.label.Text = "increment by";
            this.label.TextAlign = ContentAlignment.MiddleLeft;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(458, 285);
            this.Controls.Add(this.specialsGroupBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.numericUpDown5);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label);
            this.Controls.Add(this.numericUpDown3);
            this.Controls.Add(this.numericUpDown2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.numericUpDown4);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.checkBox5);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.RenameButton);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.Name = "RenameDlg";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Rename";
            this.numericUpDown5.EndInit();
            this.numericUpDown2.EndInit();
            this.numericUpDown3.EndInit();
            this.numericUpDown1.EndInit();
            this.specialsGroupBox.ResumeLayout(false);
            this.numericUpDown4.EndInit();
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each decimal spin-box value is cast to int, which is exact because the spin boxes have
        /// no decimal places set.
        /// </summary>
        private void RenameButtonClick(object sender, EventArgs e)
        {
            RenameObject renameObj = new RenameObject();
            renameObj.fileToBool = this.checkBox1.Checked;
            renameObj.numberBool = this.checkBox2.Checked;
            renameObj.replaceBool = this.checkBox3.Checked;
            renameObj.insertBool = this.checkBox4.Checked;
            renameObj.upperlowerBool = this.checkBox5.Checked;
            renameObj.fileTo = this.textBox1.Text;
            renameObj.numberStart = (int) this.numericUpDown1.Value;
            renameObj.numberIncrement = (int) this.numericUpDown2.Value;
            renameObj.numberDigits = (int) this.numericUpDown3.Value;
            renameObj.replaceSourceString = this.textBox2.Text;
            renameObj.replaceTargetString = this.textBox3.Text;
            renameObj.replaceNumber = (int) this.numericUpDown4.Value;
            renameObj.insertString = this.textBox4.Text;
            renameObj.insertPosition = (int) this.numericUpDown5.Value;
            // This is the displayed text, so after UpdateUI it is the localized caption from
            // Language, not one of the English strings added in the constructor.
            renameObj.upperlower = this.comboBox1.Text;
            if (this.radioButton1.Checked)
            {
                renameObj.folder = "folder1";
            }
            else
            {
                renameObj.folder = "folder2";
            }
            // Subfolders count only with "all files in folder". For example, if checkBox6 is clear
            // and checkBox7 is ticked, checkBox7 is cleared first and subFolder is sent as false.
            if (!this.checkBox6.Checked)
            {
                this.checkBox7.Checked = false;
            }
            renameObj.completeFolder = this.checkBox6.Checked;
            renameObj.subFolder = this.checkBox7.Checked;
            this.renameHandler(renameObj);
            // Both specials are cleared after each rename, so they have to be ticked again for the
            // next one.
            this.checkBox6.Checked = false;
            this.checkBox7.Checked = false;
        }

        /// <summary>
        /// Builds a new Language each time it runs, so calling it again re-applies all captions.
        /// Rebuilding the combo list always puts the selection back on the first case mode, index
        /// 0.
        /// </summary>
        internal void UpdateUI()
        {
            this.lang = new Language();
            this.Text = this.lang["rename"];
            this.label4.Text = this.lang["renLabel4"];
            this.label5.Text = this.lang["renLabel5"];
            this.label6.Text = this.lang["renLabel6"];
            this.label7.Text = this.lang["renLabel7"];
            this.checkBox1.Text = this.lang["renCheck1"];
            this.checkBox5.Text = this.lang["renCheck5"];
            this.checkBox4.Text = this.lang["renCheck4"];
            this.checkBox3.Text = this.lang["renCheck3"];
            this.checkBox2.Text = this.lang["renCheck2"];
            this.checkBox6.Text = this.lang["renCheck6"];
            this.checkBox7.Text = this.lang["renCheck7"];
            this.label.Text = this.lang["renLabel1"];
            this.label2.Text = this.lang["renLabel2"];
            this.label3.Text = this.lang["renLabel3"];
            this.groupBox.Text = this.lang["renGroup"];
            this.specialsGroupBox.Text = this.lang["renSpecials"];
            this.radioButton1.Text = this.lang["renRadio1"];
            this.radioButton2.Text = this.lang["renRadio2"];
            this.RenameButton.Text = this.lang["renButton"];
            this.comboBox1.Items.Clear();
            this.comboBox1.Items.Add(this.lang["renLower"]);
            this.comboBox1.Items.Add(this.lang["renUpper"]);
            this.comboBox1.Items.Add(this.lang["renCapital"]);
            this.comboBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// Same sequence as OnExit: the layout is saved before Dispose, while the form still holds
        /// its position.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            this.posForm.SaveDesignToXML();
            this.Dispose();
        }

        internal void OnExit()
        {
            this.posForm.SaveDesignToXML();
            this.Dispose();
        }

        private void checkBox6_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
