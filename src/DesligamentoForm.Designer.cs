namespace Acolhe_bioregistration {
partial class DesligamentoForm {
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing) {
		if(disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.label_justificativa = new System.Windows.Forms.Label();
		this.textBox_justificativa = new System.Windows.Forms.TextBox();
		this.button_ok = new System.Windows.Forms.Button();
		this.button_cancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// label_justificativa
		// 
		this.label_justificativa.AutoSize = true;
		this.label_justificativa.Location = new System.Drawing.Point(12, 9);
		this.label_justificativa.Name = "label_justificativa";
		this.label_justificativa.Text = "Justificativa:";
		// 
		// textBox_justificativa
		// 
		this.textBox_justificativa.Location = new System.Drawing.Point(15, 28);
		this.textBox_justificativa.Multiline = true;
		this.textBox_justificativa.Name = "textBox_justificativa";
		this.textBox_justificativa.Size = new System.Drawing.Size(330, 90);
		this.textBox_justificativa.TabIndex = 0;
		// 
		// button_ok
		// 
		this.button_ok.Location = new System.Drawing.Point(189, 127);
		this.button_ok.Name = "button_ok";
		this.button_ok.Size = new System.Drawing.Size(75, 23);
		this.button_ok.TabIndex = 1;
		this.button_ok.Text = "OK";
		this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
		// 
		// button_cancel
		// 
		this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.button_cancel.Location = new System.Drawing.Point(270, 127);
		this.button_cancel.Name = "button_cancel";
		this.button_cancel.Size = new System.Drawing.Size(75, 23);
		this.button_cancel.TabIndex = 2;
		this.button_cancel.Text = "Cancelar";
		// 
		// DesligamentoForm
		// 
		this.CancelButton = this.button_cancel;
		this.ClientSize = new System.Drawing.Size(360, 162);
		this.Controls.Add(this.label_justificativa);
		this.Controls.Add(this.textBox_justificativa);
		this.Controls.Add(this.button_ok);
		this.Controls.Add(this.button_cancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "DesligamentoForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Label label_justificativa;
	private System.Windows.Forms.TextBox textBox_justificativa;
	private System.Windows.Forms.Button button_ok;
	private System.Windows.Forms.Button button_cancel;
}
}
