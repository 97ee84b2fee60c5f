namespace Acolhe_bioregistration {
partial class MultiFingerPickPacient {
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing) {
		if(disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.label_acolhido = new System.Windows.Forms.Label();
		this.listBox_acolhidos = new System.Windows.Forms.ListBox();
		this.button_ok = new System.Windows.Forms.Button();
		this.button_cancel = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// label_acolhido
		// 
		this.label_acolhido.AutoSize = true;
		this.label_acolhido.Location = new System.Drawing.Point(12, 9);
		this.label_acolhido.Name = "label_acolhido";
		this.label_acolhido.Text = "Escolha o acolhido:";
		// 
		// listBox_acolhidos
		// 
		this.listBox_acolhidos.Location = new System.Drawing.Point(15, 28);
		this.listBox_acolhidos.Name = "listBox_acolhidos";
		this.listBox_acolhidos.Size = new System.Drawing.Size(330, 225);
		this.listBox_acolhidos.TabIndex = 0;
		this.listBox_acolhidos.DoubleClick += new System.EventHandler(this.button_ok_Click);
		// 
		// button_ok
		// 
		this.button_ok.Location = new System.Drawing.Point(189, 262);
		this.button_ok.Name = "button_ok";
		this.button_ok.Size = new System.Drawing.Size(75, 23);
		this.button_ok.TabIndex = 1;
		this.button_ok.Text = "OK";
		this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
		// 
		// button_cancel
		// 
		this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.button_cancel.Location = new System.Drawing.Point(270, 262);
		this.button_cancel.Name = "button_cancel";
		this.button_cancel.Size = new System.Drawing.Size(75, 23);
		this.button_cancel.TabIndex = 2;
		this.button_cancel.Text = "Cancelar";
		// 
		// MultiFingerPickPacient
		// 
		this.AcceptButton = this.button_ok;
		this.CancelButton = this.button_cancel;
		this.ClientSize = new System.Drawing.Size(360, 297);
		this.Controls.Add(this.label_acolhido);
		this.Controls.Add(this.listBox_acolhidos);
		this.Controls.Add(this.button_ok);
		this.Controls.Add(this.button_cancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "MultiFingerPickPacient";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Reconhecer com vários dedos";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Label label_acolhido;
	private System.Windows.Forms.ListBox listBox_acolhidos;
	private System.Windows.Forms.Button button_ok;
	private System.Windows.Forms.Button button_cancel;
}
}
