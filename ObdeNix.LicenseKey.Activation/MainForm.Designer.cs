namespace ObdeNix.LicenseKey.Activation
{
    partial class MainForm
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
            this.licenseKeyTextBox = new System.Windows.Forms.TextBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.descLabel = new System.Windows.Forms.Label();
            this.activationButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.jaButton = new System.Windows.Forms.Button();
            this.viButton = new System.Windows.Forms.Button();
            this.enButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // licenseKeyTextBox
            // 
            this.licenseKeyTextBox.Location = new System.Drawing.Point(59, 116);
            this.licenseKeyTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.licenseKeyTextBox.Name = "licenseKeyTextBox";
            this.licenseKeyTextBox.Size = new System.Drawing.Size(615, 22);
            this.licenseKeyTextBox.TabIndex = 0;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(51, 26);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(410, 25);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Nhập mã kích hoạt để sử dụng phần mềm";
            // 
            // descLabel
            // 
            this.descLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this.descLabel.Location = new System.Drawing.Point(55, 57);
            this.descLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.descLabel.Name = "descLabel";
            this.descLabel.Size = new System.Drawing.Size(620, 50);
            this.descLabel.TabIndex = 1;
            this.descLabel.Text = "Nếu bạn không có mã kích hoạt, vui lòng liên hệ email info@company.example để được cấp " +
    "mã dùng thử hoàn toàn miễn phí!";
            // 
            // activationButton
            // 
            this.activationButton.Location = new System.Drawing.Point(116, 9);
            this.activationButton.Margin = new System.Windows.Forms.Padding(4);
            this.activationButton.Name = "activationButton";
            this.activationButton.Size = new System.Drawing.Size(117, 34);
            this.activationButton.TabIndex = 2;
            this.activationButton.Text = "Kích hoạt";
            this.activationButton.UseVisualStyleBackColor = true;
            this.activationButton.Click += new System.EventHandler(this.activationButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(511, 9);
            this.closeButton.Margin = new System.Windows.Forms.Padding(4);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(111, 34);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Đóng";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.activationButton);
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 172);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(740, 52);
            this.panel1.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 171);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(740, 1);
            this.panel2.TabIndex = 4;
            // 
            // jaButton
            // 
            this.jaButton.BackgroundImage = global::ObdeNix.LicenseKey.Activation.Properties.Resources.ja_flag;
            this.jaButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.jaButton.FlatAppearance.BorderSize = 0;
            this.jaButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightGray;
            this.jaButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.jaButton.Location = new System.Drawing.Point(657, 6);
            this.jaButton.Margin = new System.Windows.Forms.Padding(4);
            this.jaButton.Name = "jaButton";
            this.jaButton.Size = new System.Drawing.Size(33, 25);
            this.jaButton.TabIndex = 5;
            this.jaButton.UseVisualStyleBackColor = true;
            this.jaButton.Click += new System.EventHandler(this.jaButton_Click);
            // 
            // viButton
            // 
            this.viButton.BackgroundImage = global::ObdeNix.LicenseKey.Activation.Properties.Resources.vi_flag;
            this.viButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.viButton.FlatAppearance.BorderSize = 0;
            this.viButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightGray;
            this.viButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.viButton.Location = new System.Drawing.Point(699, 6);
            this.viButton.Margin = new System.Windows.Forms.Padding(4);
            this.viButton.Name = "viButton";
            this.viButton.Size = new System.Drawing.Size(33, 25);
            this.viButton.TabIndex = 5;
            this.viButton.UseVisualStyleBackColor = true;
            this.viButton.Click += new System.EventHandler(this.viButton_Click);
            // 
            // enButton
            // 
            this.enButton.BackgroundImage = global::ObdeNix.LicenseKey.Activation.Properties.Resources.en_flag;
            this.enButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.enButton.FlatAppearance.BorderSize = 0;
            this.enButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightGray;
            this.enButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.enButton.Location = new System.Drawing.Point(616, 6);
            this.enButton.Margin = new System.Windows.Forms.Padding(4);
            this.enButton.Name = "enButton";
            this.enButton.Size = new System.Drawing.Size(33, 25);
            this.enButton.TabIndex = 5;
            this.enButton.UseVisualStyleBackColor = true;
            this.enButton.Click += new System.EventHandler(this.enButton_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.activationButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(740, 224);
            this.Controls.Add(this.jaButton);
            this.Controls.Add(this.viButton);
            this.Controls.Add(this.enButton);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.licenseKeyTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Kích hoạt phần mềm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox licenseKeyTextBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label descLabel;
        private System.Windows.Forms.Button activationButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button enButton;
        private System.Windows.Forms.Button viButton;
        private System.Windows.Forms.Button jaButton;
    }
}
