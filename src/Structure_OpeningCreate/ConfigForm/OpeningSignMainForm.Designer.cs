namespace Structure_OpeningCreate.ConfigForm
{
    partial class OpeningSignMainForm
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningSignMainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.HYTextBox_PokeScale = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.Panel();
            this.dataGridViewSelect = new System.Windows.Forms.DataGridView();
            this.ColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColHost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColOpeningSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonLocate = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.hyGroupRadioButton_DimSelected = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.comboBoxDimSelectRightCircle = new System.Windows.Forms.ComboBox();
            this.comboBoxDimSelectRightRect = new System.Windows.Forms.ComboBox();
            this.checkBox_DimensionPro = new System.Windows.Forms.CheckBox();
            this.label_SelectCornerCircle = new System.Windows.Forms.Label();
            this.label_SelectCorner = new System.Windows.Forms.Label();
            this.hyGroupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxHoleLocationType = new System.Windows.Forms.ComboBox();
            this.textBox_DimPrefix = new WelviVio.Controls.HYTextBox();
            this.label_DimPrefix = new System.Windows.Forms.Label();
            this.radioButton_CustomizePrefix = new System.Windows.Forms.RadioButton();
            this.radioButton_DimensionControl = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelect)).BeginInit();
            this.panel10.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.Windows.Forms.Control)(this.hyGroupRadioButton_DimSelected)).SuspendLayout();
            ((System.Windows.Forms.Control)(this.hyGroupBox1)).SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(256, 390);
            this.panel1.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.HYTextBox_PokeScale);
            this.panel5.Controls.Add(this.label2);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 359);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(256, 31);
            this.panel5.TabIndex = 1;
            // 
            // HYTextBox_PokeScale
            // 
            this.HYTextBox_PokeScale.DecimalPlaces = -1;
            this.HYTextBox_PokeScale.Efficacious = -1;
            this.HYTextBox_PokeScale.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.HYTextBox_PokeScale.IsEmpty = false;
            this.HYTextBox_PokeScale.IsInputMinus = true;
            this.HYTextBox_PokeScale.IsInputPlus = false;
            this.HYTextBox_PokeScale.IsInt = WelviVio.Controls.NumberType.Int;
            this.HYTextBox_PokeScale.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.HYTextBox_PokeScale.IsPositive = WelviVio.Controls.SymbolSelect.Yes;
            this.HYTextBox_PokeScale.IsRecord = false;
            this.HYTextBox_PokeScale.IsRemoveZero = false;
            this.HYTextBox_PokeScale.Location = new System.Drawing.Point(132, 5);
            this.HYTextBox_PokeScale.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.HYTextBox_PokeScale.Name = "HYTextBox_PokeScale";
            this.HYTextBox_PokeScale.Prefix = "";
            this.HYTextBox_PokeScale.Size = new System.Drawing.Size(100, 21);
            this.HYTextBox_PokeScale.TabIndex = 2;
            this.HYTextBox_PokeScale.Text = "1";
            this.HYTextBox_PokeScale.TextChanged += new System.EventHandler(this.HYTextBox_PokeScale_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "开洞筛选边长(mm)";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dataGridViewSelect);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(256, 359);
            this.groupBox2.TabIndex = 0;
            // 
            // dataGridViewSelect
            // 
            this.dataGridViewSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSelect.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNo,
            this.ColX,
            this.ColY,
            this.ColHost,
            this.ColOpeningSize});
            this.dataGridViewSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSelect.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewSelect.Name = "dataGridViewSelect";
            this.dataGridViewSelect.RowTemplate.Height = 23;
            this.dataGridViewSelect.Size = new System.Drawing.Size(256, 359);
            this.dataGridViewSelect.TabIndex = 0;
            this.dataGridViewSelect.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.FuntionSelect);
            // 
            // ColNo
            // 
            this.ColNo.HeaderText = "";
            this.ColNo.Name = "ColNo";
            this.ColNo.ReadOnly = true;
            this.ColNo.Width = 20;
            // 
            // ColX
            // 
            this.ColX.HeaderText = "轴线X";
            this.ColX.Name = "ColX";
            this.ColX.ReadOnly = true;
            this.ColX.Width = 30;
            // 
            // ColY
            // 
            this.ColY.HeaderText = "轴线Y";
            this.ColY.Name = "ColY";
            this.ColY.ReadOnly = true;
            this.ColY.Width = 30;
            // 
            // ColHost
            // 
            this.ColHost.HeaderText = "洞口所在构件";
            this.ColHost.Name = "ColHost";
            this.ColHost.ReadOnly = true;
            this.ColHost.Width = 80;
            // 
            // ColOpeningSize
            // 
            this.ColOpeningSize.HeaderText = "洞口尺寸";
            this.ColOpeningSize.Name = "ColOpeningSize";
            this.ColOpeningSize.ReadOnly = true;
            this.ColOpeningSize.Width = 80;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.panel4);
            this.panel10.Controls.Add(this.panel7);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(0, 390);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(256, 218);
            this.panel10.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.buttonCancel);
            this.panel4.Controls.Add(this.buttonLocate);
            this.panel4.Controls.Add(this.buttonOpen);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 188);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(256, 30);
            this.panel4.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(175, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonLocate
            // 
            this.buttonLocate.Location = new System.Drawing.Point(92, 3);
            this.buttonLocate.Name = "buttonLocate";
            this.buttonLocate.Size = new System.Drawing.Size(75, 23);
            this.buttonLocate.TabIndex = 1;
            this.buttonLocate.Text = "洞口定位";
            this.buttonLocate.UseVisualStyleBackColor = true;
            this.buttonLocate.Click += new System.EventHandler(this.SelectDataGridForView);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(8, 3);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "展开";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.hyLableOpen_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.hyGroupRadioButton_DimSelected);
            this.panel7.Controls.Add(this.hyGroupBox1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(256, 188);
            this.panel7.TabIndex = 0;
            // 
            // hyGroupRadioButton_DimSelected
            // 
            this.hyGroupRadioButton_DimSelected.Controls.Add(this.comboBoxDimSelectRightCircle);
            this.hyGroupRadioButton_DimSelected.Controls.Add(this.comboBoxDimSelectRightRect);
            this.hyGroupRadioButton_DimSelected.Controls.Add(this.checkBox_DimensionPro);
            this.hyGroupRadioButton_DimSelected.Controls.Add(this.label_SelectCornerCircle);
            this.hyGroupRadioButton_DimSelected.Controls.Add(this.label_SelectCorner);
            this.hyGroupRadioButton_DimSelected.Location = new System.Drawing.Point(13, 96);
            this.hyGroupRadioButton_DimSelected.Name = "hyGroupRadioButton_DimSelected";
            this.hyGroupRadioButton_DimSelected.Size = new System.Drawing.Size(233, 86);
            this.hyGroupRadioButton_DimSelected.TabIndex = 1;
            this.hyGroupRadioButton_DimSelected.TabStop = false;
            this.hyGroupRadioButton_DimSelected.Text = "标注类型";
            // 
            // comboBoxDimSelectRightCircle
            // 
            this.comboBoxDimSelectRightCircle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDimSelectRightCircle.FormattingEnabled = true;
            this.comboBoxDimSelectRightCircle.Location = new System.Drawing.Point(97, 40);
            this.comboBoxDimSelectRightCircle.Name = "comboBoxDimSelectRightCircle";
            this.comboBoxDimSelectRightCircle.Size = new System.Drawing.Size(121, 20);
            this.comboBoxDimSelectRightCircle.TabIndex = 4;
            // 
            // comboBoxDimSelectRightRect
            // 
            this.comboBoxDimSelectRightRect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDimSelectRightRect.FormattingEnabled = true;
            this.comboBoxDimSelectRightRect.Location = new System.Drawing.Point(97, 14);
            this.comboBoxDimSelectRightRect.Name = "comboBoxDimSelectRightRect";
            this.comboBoxDimSelectRightRect.Size = new System.Drawing.Size(121, 20);
            this.comboBoxDimSelectRightRect.TabIndex = 3;
            // 
            // checkBox_DimensionPro
            // 
            this.checkBox_DimensionPro.AutoSize = true;
            this.checkBox_DimensionPro.Location = new System.Drawing.Point(22, 64);
            this.checkBox_DimensionPro.Name = "checkBox_DimensionPro";
            this.checkBox_DimensionPro.Size = new System.Drawing.Size(96, 16);
            this.checkBox_DimensionPro.TabIndex = 2;
            this.checkBox_DimensionPro.Text = "统计开洞数量";
            this.checkBox_DimensionPro.UseVisualStyleBackColor = true;
            // 
            // label_SelectCornerCircle
            // 
            this.label_SelectCornerCircle.AutoSize = true;
            this.label_SelectCornerCircle.Location = new System.Drawing.Point(21, 43);
            this.label_SelectCornerCircle.Name = "label_SelectCornerCircle";
            this.label_SelectCornerCircle.Size = new System.Drawing.Size(53, 12);
            this.label_SelectCornerCircle.TabIndex = 1;
            this.label_SelectCornerCircle.Text = "圆形开洞";
            // 
            // label_SelectCorner
            // 
            this.label_SelectCorner.AutoSize = true;
            this.label_SelectCorner.Location = new System.Drawing.Point(21, 19);
            this.label_SelectCorner.Name = "label_SelectCorner";
            this.label_SelectCorner.Size = new System.Drawing.Size(53, 12);
            this.label_SelectCorner.TabIndex = 0;
            this.label_SelectCorner.Text = "矩形开洞";
            // 
            // hyGroupBox1
            // 
            this.hyGroupBox1.Controls.Add(this.label3);
            this.hyGroupBox1.Controls.Add(this.comboBoxHoleLocationType);
            this.hyGroupBox1.Controls.Add(this.textBox_DimPrefix);
            this.hyGroupBox1.Controls.Add(this.label_DimPrefix);
            this.hyGroupBox1.Controls.Add(this.radioButton_CustomizePrefix);
            this.hyGroupBox1.Controls.Add(this.radioButton_DimensionControl);
            this.hyGroupBox1.Location = new System.Drawing.Point(13, 3);
            this.hyGroupBox1.Name = "hyGroupBox1";
            this.hyGroupBox1.Size = new System.Drawing.Size(233, 80);
            this.hyGroupBox1.TabIndex = 0;
            this.hyGroupBox1.TabStop = false;
            this.hyGroupBox1.Text = "标注前缀";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(97, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "洞口定位";
            // 
            // comboBoxHoleLocationType
            // 
            this.comboBoxHoleLocationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHoleLocationType.FormattingEnabled = true;
            this.comboBoxHoleLocationType.Location = new System.Drawing.Point(156, 21);
            this.comboBoxHoleLocationType.Name = "comboBoxHoleLocationType";
            this.comboBoxHoleLocationType.Size = new System.Drawing.Size(63, 20);
            this.comboBoxHoleLocationType.TabIndex = 5;
            // 
            // textBox_DimPrefix
            // 
            this.textBox_DimPrefix.DecimalPlaces = -1;
            this.textBox_DimPrefix.Efficacious = -1;
            this.textBox_DimPrefix.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBox_DimPrefix.IsEmpty = true;
            this.textBox_DimPrefix.IsInputMinus = true;
            this.textBox_DimPrefix.IsInputPlus = false;
            this.textBox_DimPrefix.IsInt = WelviVio.Controls.NumberType.Int;
            this.textBox_DimPrefix.IsNumber = WelviVio.Controls.InputSelection.None;
            this.textBox_DimPrefix.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.textBox_DimPrefix.IsRecord = false;
            this.textBox_DimPrefix.IsRemoveZero = false;
            this.textBox_DimPrefix.Location = new System.Drawing.Point(156, 50);
            this.textBox_DimPrefix.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.textBox_DimPrefix.Name = "textBox_DimPrefix";
            this.textBox_DimPrefix.Prefix = null;
            this.textBox_DimPrefix.Size = new System.Drawing.Size(62, 21);
            this.textBox_DimPrefix.TabIndex = 4;
            this.textBox_DimPrefix.Text = "SD";
            // 
            // label_DimPrefix
            // 
            this.label_DimPrefix.AutoSize = true;
            this.label_DimPrefix.Location = new System.Drawing.Point(97, 54);
            this.label_DimPrefix.Name = "label_DimPrefix";
            this.label_DimPrefix.Size = new System.Drawing.Size(53, 12);
            this.label_DimPrefix.TabIndex = 3;
            this.label_DimPrefix.Text = "标注前缀";
            // 
            // radioButton_CustomizePrefix
            // 
            this.radioButton_CustomizePrefix.AutoSize = true;
            this.radioButton_CustomizePrefix.Location = new System.Drawing.Point(19, 51);
            this.radioButton_CustomizePrefix.Name = "radioButton_CustomizePrefix";
            this.radioButton_CustomizePrefix.Size = new System.Drawing.Size(71, 16);
            this.radioButton_CustomizePrefix.TabIndex = 1;
            this.radioButton_CustomizePrefix.Text = "自定义...";
            this.radioButton_CustomizePrefix.UseVisualStyleBackColor = true;
            this.radioButton_CustomizePrefix.CheckedChanged += new System.EventHandler(this.radioButton_CustomizePrefix_CheckedChanged);
            // 
            // radioButton_DimensionControl
            // 
            this.radioButton_DimensionControl.AutoSize = true;
            this.radioButton_DimensionControl.Checked = true;
            this.radioButton_DimensionControl.Location = new System.Drawing.Point(20, 23);
            this.radioButton_DimensionControl.Name = "radioButton_DimensionControl";
            this.radioButton_DimensionControl.Size = new System.Drawing.Size(71, 16);
            this.radioButton_DimensionControl.TabIndex = 0;
            this.radioButton_DimensionControl.TabStop = true;
            this.radioButton_DimensionControl.Text = "标签属性";
            this.radioButton_DimensionControl.UseVisualStyleBackColor = true;
            this.radioButton_DimensionControl.CheckedChanged += new System.EventHandler(this.radioButton_DimensionControl_CheckedChanged);
            // 
            // OpeningSignMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(256, 608);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ConfigForm";
            this.Text = "新洞口配置显示";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigForm_FormClosed);
            this.Shown += new System.EventHandler(this.ConfigForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelect)).EndInit();
            this.panel10.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.hyGroupRadioButton_DimSelected)).ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.hyGroupRadioButton_DimSelected)).PerformLayout();
            ((System.Windows.Forms.Control)(this.hyGroupBox1)).ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.hyGroupBox1)).PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel5;
        private WelviVio.Controls.HYTextBox HYTextBox_PokeScale;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel groupBox2;
        private System.Windows.Forms.DataGridView dataGridViewSelect;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonLocate;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Panel panel7;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupRadioButton_DimSelected;
        private System.Windows.Forms.ComboBox comboBoxDimSelectRightCircle;
        private System.Windows.Forms.ComboBox comboBoxDimSelectRightRect;
        private System.Windows.Forms.CheckBox checkBox_DimensionPro;
        private System.Windows.Forms.Label label_SelectCornerCircle;
        private System.Windows.Forms.Label label_SelectCorner;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBox1;
        private System.Windows.Forms.Label label_DimPrefix;
        private System.Windows.Forms.RadioButton radioButton_CustomizePrefix;
        private System.Windows.Forms.RadioButton radioButton_DimensionControl;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColY;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColHost;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColOpeningSize;
        private WelviVio.Controls.HYTextBox textBox_DimPrefix;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxHoleLocationType;
    }
}
