namespace HockeyScorebugClient
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTable = new System.Windows.Forms.Label();
            this.cboTable = new System.Windows.Forms.ComboBox();
            this.btnUpdateDatabase = new System.Windows.Forms.Button();
            this.btnUpdateDatabaseXml = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.dgvStats = new System.Windows.Forms.DataGridView();
            this.btnScoreBug = new System.Windows.Forms.Button();
            this.lblController = new System.Windows.Forms.Label();
            this.cboController = new System.Windows.Forms.ComboBox();
            this.chkAutoPilot = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStats)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTable
            // 
            this.lblTable.AutoSize = true;
            this.lblTable.Location = new System.Drawing.Point(12, 15);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(37, 13);
            this.lblTable.TabIndex = 0;
            this.lblTable.Text = "Stats:";
            // 
            // cboTable
            // 
            this.cboTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTable.Items.AddRange(new object[] {
            "Player Stats",
            "Goalie Stats",
            "Standings"});
            this.cboTable.Location = new System.Drawing.Point(60, 12);
            this.cboTable.Name = "cboTable";
            this.cboTable.Size = new System.Drawing.Size(140, 21);
            this.cboTable.TabIndex = 1;
            this.cboTable.SelectedIndexChanged += new System.EventHandler(this.cboTable_SelectedIndexChanged);
            // 
            // btnUpdateDatabase
            // 
            this.btnUpdateDatabase.Location = new System.Drawing.Point(220, 10);
            this.btnUpdateDatabase.Name = "btnUpdateDatabase";
            this.btnUpdateDatabase.Size = new System.Drawing.Size(140, 25);
            this.btnUpdateDatabase.TabIndex = 2;
            this.btnUpdateDatabase.Text = "Update Database";
            this.btnUpdateDatabase.Click += new System.EventHandler(this.btnUpdateDatabase_Click);
            // 
            // btnUpdateDatabaseXml
            // 
            this.btnUpdateDatabaseXml.Location = new System.Drawing.Point(370, 10);
            this.btnUpdateDatabaseXml.Name = "btnUpdateDatabaseXml";
            this.btnUpdateDatabaseXml.Size = new System.Drawing.Size(170, 25);
            this.btnUpdateDatabaseXml.TabIndex = 3;
            this.btnUpdateDatabaseXml.Text = "Update Database (XML)";
            this.btnUpdateDatabaseXml.Click += new System.EventHandler(this.btnUpdateDatabaseXml_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(550, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // dgvStats
            // 
            this.dgvStats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvStats.AllowUserToAddRows = false;
            this.dgvStats.Location = new System.Drawing.Point(12, 45);
            this.dgvStats.Name = "dgvStats";
            this.dgvStats.Size = new System.Drawing.Size(760, 360);
            this.dgvStats.TabIndex = 5;
            // 
            // btnScoreBug
            // 
            this.btnScoreBug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnScoreBug.Location = new System.Drawing.Point(12, 418);
            this.btnScoreBug.Name = "btnScoreBug";
            this.btnScoreBug.Size = new System.Drawing.Size(140, 30);
            this.btnScoreBug.TabIndex = 6;
            this.btnScoreBug.Text = "Score Bug On";
            this.btnScoreBug.Click += new System.EventHandler(this.btnScoreBug_Click);
            // 
            // lblController
            // 
            this.lblController.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblController.AutoSize = true;
            this.lblController.Location = new System.Drawing.Point(175, 426);
            this.lblController.Name = "lblController";
            this.lblController.Size = new System.Drawing.Size(54, 13);
            this.lblController.TabIndex = 7;
            this.lblController.Text = "Controller:";
            // 
            // cboController
            // 
            this.cboController.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cboController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboController.Location = new System.Drawing.Point(245, 423);
            this.cboController.Name = "cboController";
            this.cboController.Size = new System.Drawing.Size(140, 21);
            this.cboController.TabIndex = 8;
            this.cboController.SelectionChangeCommitted += new System.EventHandler(this.cboController_SelectionChangeCommitted);
            // 
            // chkAutoPilot
            // 
            this.chkAutoPilot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAutoPilot.AutoSize = true;
            this.chkAutoPilot.Location = new System.Drawing.Point(410, 425);
            this.chkAutoPilot.Name = "chkAutoPilot";
            this.chkAutoPilot.Size = new System.Drawing.Size(70, 17);
            this.chkAutoPilot.TabIndex = 9;
            this.chkAutoPilot.Text = "AutoPilot";
            this.chkAutoPilot.CheckedChanged += new System.EventHandler(this.chkAutoPilot_CheckedChanged);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.lblTable);
            this.Controls.Add(this.cboTable);
            this.Controls.Add(this.btnUpdateDatabase);
            this.Controls.Add(this.btnUpdateDatabaseXml);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.dgvStats);
            this.Controls.Add(this.btnScoreBug);
            this.Controls.Add(this.lblController);
            this.Controls.Add(this.cboController);
            this.Controls.Add(this.chkAutoPilot);
            this.Name = "FormMain";
            this.Text = "Hockey Scorebug Client";
            ((System.ComponentModel.ISupportInitialize)(this.dgvStats)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTable;
        internal System.Windows.Forms.ComboBox cboTable;
        private System.Windows.Forms.Button btnUpdateDatabase;
        private System.Windows.Forms.Button btnUpdateDatabaseXml;
        internal System.Windows.Forms.Button btnSave;
        internal System.Windows.Forms.DataGridView dgvStats;
        internal System.Windows.Forms.Button btnScoreBug;
        private System.Windows.Forms.Label lblController;
        internal System.Windows.Forms.ComboBox cboController;
        internal System.Windows.Forms.CheckBox chkAutoPilot;
    }
}
