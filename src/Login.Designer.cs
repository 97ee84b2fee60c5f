namespace Acolhe_bioregistration {
partial class Login {
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing) {
		if(disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.label_user = new System.Windows.Forms.Label();
		this.textBox_user = new System.Windows.Forms.TextBox();
		this.label_password = new System.Windows.Forms.Label();
		this.textBox_password = new System.Windows.Forms.TextBox();
		this.button_ok = new System.Windows.Forms.Button();
		this.button_cancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// label_user
		// 
		this.label_user.AutoSize = true;
		this.label_user.Location = new System.Drawing.Point(12, 15);
		this.label_user.Name = "label_user";
		this.label_user.Text = Strings.LoginUser;
		// 
		// textBox_user
		// 
		this.textBox_user.Location = new System.Drawing.Point(80, 12);
		this.textBox_user.Name = "textBox_user";
		this.textBox_user.Size = new System.Drawing.Size(180, 20);
		this.textBox_user.TabIndex = 0;
		// 
		// label_password
		// 
		this.label_password.AutoSize = true;
		this.label_password.Location = new System.Drawing.Point(12, 45);
		this.label_password.Name = "label_password";
		this.label_password.Text = Strings.LoginPassword;
		// 
		// textBox_password
		// 
		this.textBox_password.Location = new System.Drawing.Point(80, 42);
		this.textBox_password.Name = "textBox_password";
		this.textBox_password.Size = new System.Drawing.Size(180, 20);
		this.textBox_password.TabIndex = 1;
		this.textBox_password.UseSystemPasswordChar = true;
		// 
		// button_ok
		// 
		this.button_ok.Location = new System.Drawing.Point(104, 75);
		this.button_ok.Name = "button_ok";
		this.button_ok.Size = new System.Drawing.Size(75, 23);
		this.button_ok.TabIndex = 2;
		this.button_ok.Text = Strings.LoginOK;
		this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
		// 
		// button_cancel
		// 
		this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.button_cancel.Location = new System.Drawing.Point(185, 75);
		this.button_cancel.Name = "button_cancel";
		this.button_cancel.Size = new System.Drawing.Size(75, 23);
		this.button_cancel.TabIndex = 3;
		this.button_cancel.Text = Strings.SettingsCancel;
		// 
		// Login
		// 
		this.AcceptButton = this.button_ok;
		this.CancelButton = this.button_cancel;
		this.ClientSize = new System.Drawing.Size(274, 110);
		this.Controls.Add(this.label_user);
		this.Controls.Add(this.textBox_user);
		this.Controls.Add(this.label_password);
		this.Controls.Add(this.textBox_password);
		this.Controls.Add(this.button_ok);
		this.Controls.Add(this.button_cancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "Login";
		this.Text = "Acolhe - Login";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Label label_user;
	private System.Windows.Forms.TextBox textBox_user;
	private System.Windows.Forms.Label label_password;
	private System.Windows.Forms.TextBox textBox_password;
	private System.Windows.Forms.Button button_ok;
	private System.Windows.Forms.Button button_cancel;
}
}
