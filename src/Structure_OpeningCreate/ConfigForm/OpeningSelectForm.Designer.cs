namespace Structure_OpeningCreate.ConfigForm
{
    partial class OpeningSelectForm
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
            this.gbSelectModel = new System.Windows.Forms.GroupBox();
            this.rbSelectProject = new System.Windows.Forms.RadioButton();
            this.rbSelectLevel = new System.Windows.Forms.RadioButton();
            this.rbSelectBox = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbSelectModel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSelectModel
            // 
            this.gbSelectModel.Controls.Add(this.rbSelectProject);
            this.gbSelectModel.Controls.Add(this.rbSelectLevel);
            this.gbSelectModel.Controls.Add(this.rbSelectBox);
            this.gbSelectModel.Location = new System.Drawing.Point(12, 12);
            this.gbSelectModel.Name = "gbSelectModel";
            this.gbSelectModel.Size = new System.Drawing.Size(176, 96);
            this.gbSelectModel.TabIndex = 0;
            this.gbSelectModel.TabStop = false;
            this.gbSelectModel.Text = "选择方式";
            // 
            // rbSelectBox
            // 
            this.rbSelectBox.AutoSize = true;
            this.rbSelectBox.Location = new System.Drawing.Point(20, 22);
            this.rbSelectBox.Name = "rbSelectBox";
            this.rbSelectBox.Size = new System.Drawing.Size(47, 16);
            this.rbSelectBox.TabIndex = 0;
            this.rbSelectBox.TabStop = true;
            this.rbSelectBox.Text = "框选";
            this.rbSelectBox.UseVisualStyleBackColor = true;
            // 
            // rbSelectLevel
            // 
            this.rbSelectLevel.AutoSize = true;
            this.rbSelectLevel.Location = new System.Drawing.Point(20, 44);
            this.rbSelectLevel.Name = "rbSelectLevel";
            this.rbSelectLevel.Size = new System.Drawing.Size(59, 16);
            this.rbSelectLevel.TabIndex = 1;
            this.rbSelectLevel.Text = "按楼层";
            this.rbSelectLevel.UseVisualStyleBackColor = true;
            // 
            // rbSelectProject
            // 
            this.rbSelectProject.AutoSize = true;
            this.rbSelectProject.Location = new System.Drawing.Point(20, 66);
            this.rbSelectProject.Name = "rbSelectProject";
            this.rbSelectProject.Size = new System.Drawing.Size(71, 16);
            this.rbSelectProject.TabIndex = 2;
            this.rbSelectProject.Text = "整个项目";
            this.rbSelectProject.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(32, 118);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(113, 118);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // OpeningSelectForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(200, 153);
            this.Controls.Add(this.gbSelectModel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpeningSelectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "开洞选择方式";
            this.gbSelectModel.ResumeLayout(false);
            this.gbSelectModel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbSelectModel;
        private System.Windows.Forms.RadioButton rbSelectBox;
        private System.Windows.Forms.RadioButton rbSelectLevel;
        private System.Windows.Forms.RadioButton rbSelectProject;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
