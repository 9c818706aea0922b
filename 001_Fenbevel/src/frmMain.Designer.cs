namespace Fenbevel
{
	partial class frmMain
	{
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.clbRegisters = new System.Windows.Forms.CheckedListBox();
			this.pgRegister = new System.Windows.Forms.PropertyGrid();
			this.btnRead = new System.Windows.Forms.Button();
			this.btnWrite = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.gbCollect = new System.Windows.Forms.GroupBox();
			this.lblWords = new System.Windows.Forms.Label();
			this.nudWords = new System.Windows.Forms.NumericUpDown();
			this.lblSequence = new System.Windows.Forms.Label();
			this.cbSequence = new System.Windows.Forms.ComboBox();
			this.btnCollect = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.pbCollect = new System.Windows.Forms.ProgressBar();
			this.gbChannel1 = new System.Windows.Forms.GroupBox();
			this.abChannel1 = new ArrowBox.ArrowBoxControl();
			this.lblVelocity1 = new System.Windows.Forms.Label();
			this.gbChannel2 = new System.Windows.Forms.GroupBox();
			this.abChannel2 = new ArrowBox.ArrowBoxControl();
			this.lblVelocity2 = new System.Windows.Forms.Label();
			this.lbDebug = new System.Windows.Forms.ListBox();
			this.ssStatus = new System.Windows.Forms.StatusStrip();
			this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.tmrConnect = new System.Windows.Forms.Timer(this.components);
			this.gbCollect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWords)).BeginInit();
			this.gbChannel1.SuspendLayout();
			this.gbChannel2.SuspendLayout();
			this.ssStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// clbRegisters
			// 
			this.clbRegisters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.clbRegisters.CheckOnClick = true;
			this.clbRegisters.DisplayMember = "Name";
			this.clbRegisters.FormattingEnabled = true;
			this.clbRegisters.Location = new System.Drawing.Point(12, 12);
			this.clbRegisters.Name = "clbRegisters";
			this.clbRegisters.Size = new System.Drawing.Size(160, 529);
			this.clbRegisters.TabIndex = 0;
			this.clbRegisters.SelectedIndexChanged += new System.EventHandler(this.clbRegisters_SelectedIndexChanged);
			// 
			// pgRegister
			// 
			this.pgRegister.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.pgRegister.HelpVisible = false;
			this.pgRegister.Location = new System.Drawing.Point(178, 12);
			this.pgRegister.Name = "pgRegister";
			this.pgRegister.Size = new System.Drawing.Size(300, 529);
			this.pgRegister.TabIndex = 1;
			this.pgRegister.ToolbarVisible = false;
			// 
			// btnRead
			// 
			this.btnRead.Enabled = false;
			this.btnRead.Location = new System.Drawing.Point(490, 12);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(110, 27);
			this.btnRead.TabIndex = 2;
			this.btnRead.Text = "Прочитать";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Enabled = false;
			this.btnWrite.Location = new System.Drawing.Point(606, 12);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(110, 27);
			this.btnWrite.TabIndex = 3;
			this.btnWrite.Text = "Записать";
			this.btnWrite.UseVisualStyleBackColor = true;
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnReset
			// 
			this.btnReset.Enabled = false;
			this.btnReset.Location = new System.Drawing.Point(722, 12);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(110, 27);
			this.btnReset.TabIndex = 4;
			this.btnReset.Text = "Сброс";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// gbCollect
			// 
			this.gbCollect.Controls.Add(this.lblWords);
			this.gbCollect.Controls.Add(this.nudWords);
			this.gbCollect.Controls.Add(this.lblSequence);
			this.gbCollect.Controls.Add(this.cbSequence);
			this.gbCollect.Controls.Add(this.btnCollect);
			this.gbCollect.Controls.Add(this.btnStop);
			this.gbCollect.Controls.Add(this.pbCollect);
			this.gbCollect.Location = new System.Drawing.Point(490, 45);
			this.gbCollect.Name = "gbCollect";
			this.gbCollect.Size = new System.Drawing.Size(500, 86);
			this.gbCollect.TabIndex = 5;
			this.gbCollect.TabStop = false;
			this.gbCollect.Text = "Сбор данных";
			// 
			// lblWords
			// 
			this.lblWords.AutoSize = true;
			this.lblWords.Location = new System.Drawing.Point(6, 23);
			this.lblWords.Name = "lblWords";
			this.lblWords.Size = new System.Drawing.Size(98, 13);
			this.lblWords.TabIndex = 0;
			this.lblWords.Text = "Количество слов:";
			// 
			// nudWords
			// 
			this.nudWords.Location = new System.Drawing.Point(116, 20);
			this.nudWords.Maximum = new decimal(new int[] {
			268435456,
			0,
			0,
			0});
			this.nudWords.Minimum = new decimal(new int[] {
			16,
			0,
			0,
			0});
			this.nudWords.Name = "nudWords";
			this.nudWords.Size = new System.Drawing.Size(110, 20);
			this.nudWords.TabIndex = 1;
			this.nudWords.Value = new decimal(new int[] {
			4096,
			0,
			0,
			0});
			// 
			// lblSequence
			// 
			this.lblSequence.AutoSize = true;
			this.lblSequence.Location = new System.Drawing.Point(238, 23);
			this.lblSequence.Name = "lblSequence";
			this.lblSequence.Size = new System.Drawing.Size(115, 13);
			this.lblSequence.TabIndex = 2;
			this.lblSequence.Text = "Последовательность:";
			// 
			// cbSequence
			// 
			this.cbSequence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSequence.FormattingEnabled = true;
			this.cbSequence.Location = new System.Drawing.Point(370, 20);
			this.cbSequence.Name = "cbSequence";
			this.cbSequence.Size = new System.Drawing.Size(120, 21);
			this.cbSequence.TabIndex = 3;
			// 
			// btnCollect
			// 
			this.btnCollect.Enabled = false;
			this.btnCollect.Location = new System.Drawing.Point(6, 50);
			this.btnCollect.Name = "btnCollect";
			this.btnCollect.Size = new System.Drawing.Size(110, 27);
			this.btnCollect.TabIndex = 4;
			this.btnCollect.Text = "Собрать";
			this.btnCollect.UseVisualStyleBackColor = true;
			this.btnCollect.Click += new System.EventHandler(this.btnCollect_Click);
			// 
			// btnStop
			// 
			this.btnStop.Enabled = false;
			this.btnStop.Location = new System.Drawing.Point(122, 50);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(110, 27);
			this.btnStop.TabIndex = 5;
			this.btnStop.Text = "Стоп";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// pbCollect
			// 
			this.pbCollect.Location = new System.Drawing.Point(238, 52);
			this.pbCollect.Name = "pbCollect";
			this.pbCollect.Size = new System.Drawing.Size(252, 23);
			this.pbCollect.TabIndex = 6;
			// 
			// gbChannel1
			// 
			this.gbChannel1.Controls.Add(this.abChannel1);
			this.gbChannel1.Controls.Add(this.lblVelocity1);
			this.gbChannel1.Location = new System.Drawing.Point(490, 137);
			this.gbChannel1.Name = "gbChannel1";
			this.gbChannel1.Size = new System.Drawing.Size(245, 262);
			this.gbChannel1.TabIndex = 6;
			this.gbChannel1.TabStop = false;
			this.gbChannel1.Text = "Канал 1";
			// 
			// abChannel1
			// 
			this.abChannel1.Location = new System.Drawing.Point(6, 19);
			this.abChannel1.Name = "abChannel1";
			this.abChannel1.Size = new System.Drawing.Size(233, 215);
			this.abChannel1.TabIndex = 0;
			// 
			// lblVelocity1
			// 
			this.lblVelocity1.AutoSize = true;
			this.lblVelocity1.Location = new System.Drawing.Point(6, 240);
			this.lblVelocity1.Name = "lblVelocity1";
			this.lblVelocity1.Size = new System.Drawing.Size(58, 13);
			this.lblVelocity1.TabIndex = 1;
			this.lblVelocity1.Text = "Скорость:";
			// 
			// gbChannel2
			// 
			this.gbChannel2.Controls.Add(this.abChannel2);
			this.gbChannel2.Controls.Add(this.lblVelocity2);
			this.gbChannel2.Location = new System.Drawing.Point(745, 137);
			this.gbChannel2.Name = "gbChannel2";
			this.gbChannel2.Size = new System.Drawing.Size(245, 262);
			this.gbChannel2.TabIndex = 7;
			this.gbChannel2.TabStop = false;
			this.gbChannel2.Text = "Канал 2";
			// 
			// abChannel2
			// 
			this.abChannel2.Location = new System.Drawing.Point(6, 19);
			this.abChannel2.Name = "abChannel2";
			this.abChannel2.Size = new System.Drawing.Size(233, 215);
			this.abChannel2.TabIndex = 0;
			// 
			// lblVelocity2
			// 
			this.lblVelocity2.AutoSize = true;
			this.lblVelocity2.Location = new System.Drawing.Point(6, 240);
			this.lblVelocity2.Name = "lblVelocity2";
			this.lblVelocity2.Size = new System.Drawing.Size(58, 13);
			this.lblVelocity2.TabIndex = 1;
			this.lblVelocity2.Text = "Скорость:";
			// 
			// lbDebug
			// 
			this.lbDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbDebug.FormattingEnabled = true;
			this.lbDebug.HorizontalScrollbar = true;
			this.lbDebug.Location = new System.Drawing.Point(490, 405);
			this.lbDebug.Name = "lbDebug";
			this.lbDebug.Size = new System.Drawing.Size(500, 134);
			this.lbDebug.TabIndex = 8;
			// 
			// ssStatus
			// 
			this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsslStatus});
			this.ssStatus.Location = new System.Drawing.Point(0, 549);
			this.ssStatus.Name = "ssStatus";
			this.ssStatus.Size = new System.Drawing.Size(1002, 22);
			this.ssStatus.TabIndex = 9;
			// 
			// tsslStatus
			// 
			this.tsslStatus.Name = "tsslStatus";
			this.tsslStatus.Size = new System.Drawing.Size(0, 17);
			// 
			// tmrConnect
			// 
			this.tmrConnect.Enabled = true;
			this.tmrConnect.Interval = 1000;
			this.tmrConnect.Tick += new System.EventHandler(this.tmrConnect_Tick);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1002, 571);
			this.Controls.Add(this.clbRegisters);
			this.Controls.Add(this.pgRegister);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnWrite);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.gbCollect);
			this.Controls.Add(this.gbChannel1);
			this.Controls.Add(this.gbChannel2);
			this.Controls.Add(this.lbDebug);
			this.Controls.Add(this.ssStatus);
			this.Name = "frmMain";
			this.Text = "Fenbevel";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.gbCollect.ResumeLayout(false);
			this.gbCollect.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWords)).EndInit();
			this.gbChannel1.ResumeLayout(false);
			this.gbChannel1.PerformLayout();
			this.gbChannel2.ResumeLayout(false);
			this.gbChannel2.PerformLayout();
			this.ssStatus.ResumeLayout(false);
			this.ssStatus.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckedListBox clbRegisters;
		private System.Windows.Forms.PropertyGrid pgRegister;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox gbCollect;
		private System.Windows.Forms.Label lblWords;
		private System.Windows.Forms.NumericUpDown nudWords;
		private System.Windows.Forms.Label lblSequence;
		private System.Windows.Forms.ComboBox cbSequence;
		private System.Windows.Forms.Button btnCollect;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.ProgressBar pbCollect;
		private System.Windows.Forms.GroupBox gbChannel1;
		private ArrowBox.ArrowBoxControl abChannel1;
		private System.Windows.Forms.Label lblVelocity1;
		private System.Windows.Forms.GroupBox gbChannel2;
		private ArrowBox.ArrowBoxControl abChannel2;
		private System.Windows.Forms.Label lblVelocity2;
		private System.Windows.Forms.ListBox lbDebug;
		private System.Windows.Forms.StatusStrip ssStatus;
		private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
		private System.Windows.Forms.Timer tmrConnect;
	}
}
