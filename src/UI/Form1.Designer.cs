namespace Acolhe_bioregistration.UI {
partial class Form1 {
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing) {
		if(disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
		this.button_upload = new System.Windows.Forms.Button();
		this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
		this.statusStrip1 = new System.Windows.Forms.StatusStrip();
		this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
		this.pictureBox1_overlay = new System.Windows.Forms.PictureBox();
		this.pictureBox_fp = new System.Windows.Forms.PictureBox();
		this.menuStrip1 = new System.Windows.Forms.MenuStrip();
		this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.sinchronizarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.limparToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripMenuItemEnviarLog = new System.Windows.Forms.ToolStripMenuItem();
		this.sairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.siteDoAcohleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.sobreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.listViewAcolhidos = new System.Windows.Forms.ListView();
		this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
		this.Acolhido = new System.Windows.Forms.ColumnHeader();
		this.static_isSynchronized = new System.Windows.Forms.Label();
		this.linkLabel1 = new System.Windows.Forms.LinkLabel();
		this.label_modo_offline = new System.Windows.Forms.Label();
		this.label_last_syncdown = new System.Windows.Forms.Label();
		this.contextMenuListview = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.desligarAcolhidoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.desistenciaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.evasaoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.conclusaoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.tecnicosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.statusStrip1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1_overlay)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox_fp)).BeginInit();
		this.menuStrip1.SuspendLayout();
		this.contextMenuListview.SuspendLayout();
		this.SuspendLayout();
		// 
		// button_upload
		// 
		this.button_upload.Location = new System.Drawing.Point(246, 212);
		this.button_upload.Margin = new System.Windows.Forms.Padding(2);
		this.button_upload.Name = "button_upload";
		this.button_upload.Size = new System.Drawing.Size(92, 20);
		this.button_upload.TabIndex = 0;
		this.button_upload.Text = "Sync up";
		this.button_upload.UseVisualStyleBackColor = true;
		this.button_upload.Visible = false;
		// 
		// statusStrip1
		// 
		this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1});
		this.statusStrip1.Location = new System.Drawing.Point(0, 425);
		this.statusStrip1.Name = "statusStrip1";
		this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
		this.statusStrip1.Size = new System.Drawing.Size(693, 22);
		this.statusStrip1.TabIndex = 2;
		this.statusStrip1.Text = "statusStrip1";
		// 
		// toolStripStatusLabel1
		// 
		this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
		this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
		// 
		// pictureBox1_overlay
		// 
		this.pictureBox1_overlay.BackColor = System.Drawing.SystemColors.Control;
		this.pictureBox1_overlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Red;
		this.pictureBox1_overlay.InitialImage = global::Acolhe_bioregistration.Properties.Resources.Red;
		this.pictureBox1_overlay.Location = new System.Drawing.Point(274, 132);
		this.pictureBox1_overlay.Margin = new System.Windows.Forms.Padding(2);
		this.pictureBox1_overlay.MinimumSize = new System.Drawing.Size(112, 122);
		this.pictureBox1_overlay.Name = "pictureBox1_overlay";
		this.pictureBox1_overlay.Size = new System.Drawing.Size(205, 205);
		this.pictureBox1_overlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		this.pictureBox1_overlay.TabIndex = 5;
		this.pictureBox1_overlay.TabStop = false;
		// 
		// pictureBox_fp
		// 
		this.pictureBox_fp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.pictureBox_fp.Location = new System.Drawing.Point(481, 27);
		this.pictureBox_fp.Margin = new System.Windows.Forms.Padding(2);
		this.pictureBox_fp.MinimumSize = new System.Drawing.Size(112, 121);
		this.pictureBox_fp.Name = "pictureBox_fp";
		this.pictureBox_fp.Size = new System.Drawing.Size(205, 205);
		this.pictureBox_fp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		this.pictureBox_fp.TabIndex = 3;
		this.pictureBox_fp.TabStop = false;
		// 
		// menuStrip1
		// 
		this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.siteDoAcohleToolStripMenuItem,
			this.tecnicosToolStripMenuItem,
			this.sobreToolStripMenuItem});
		this.menuStrip1.Location = new System.Drawing.Point(0, 0);
		this.menuStrip1.Name = "menuStrip1";
		this.menuStrip1.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
		this.menuStrip1.Size = new System.Drawing.Size(693, 24);
		this.menuStrip1.TabIndex = 6;
		this.menuStrip1.Text = "menuStrip1";
		// 
		// fileToolStripMenuItem
		// 
		this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.sinchronizarToolStripMenuItem,
			this.limparToolStripMenuItem,
			this.toolStripMenuItemEnviarLog,
			this.sairToolStripMenuItem});
		this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
		this.fileToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
		this.fileToolStripMenuItem.Text = "Arquivo";
		// 
		// sinchronizarToolStripMenuItem
		// 
		this.sinchronizarToolStripMenuItem.Name = "sinchronizarToolStripMenuItem";
		this.sinchronizarToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
		this.sinchronizarToolStripMenuItem.Text = "Sincronizar ";
		this.sinchronizarToolStripMenuItem.Click += new System.EventHandler(this.sinchronizarToolStripMenuItem_Click);
		// 
		// limparToolStripMenuItem
		// 
		this.limparToolStripMenuItem.Name = "limparToolStripMenuItem";
		this.limparToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
		this.limparToolStripMenuItem.Text = "Resetar";
		this.limparToolStripMenuItem.Click += new System.EventHandler(this.limparToolStripMenuItem_Click);
		// 
		// toolStripMenuItemEnviarLog
		// 
		this.toolStripMenuItemEnviarLog.Name = "toolStripMenuItemEnviarLog";
		this.toolStripMenuItemEnviarLog.Size = new System.Drawing.Size(135, 22);
		this.toolStripMenuItemEnviarLog.Text = "Enviar Log";
		this.toolStripMenuItemEnviarLog.Click += new System.EventHandler(this.toolStripMenuItemEnviarLog_Click);
		// 
		// sairToolStripMenuItem
		// 
		this.sairToolStripMenuItem.Name = "sairToolStripMenuItem";
		this.sairToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
		this.sairToolStripMenuItem.Text = "Sair";
		this.sairToolStripMenuItem.Click += new System.EventHandler(this.sairToolStripMenuItem_Click);
		// 
		// siteDoAcohleToolStripMenuItem
		// 
		this.siteDoAcohleToolStripMenuItem.Name = "siteDoAcohleToolStripMenuItem";
		this.siteDoAcohleToolStripMenuItem.Size = new System.Drawing.Size(95, 20);
		this.siteDoAcohleToolStripMenuItem.Text = "Site do Acolhe";
		this.siteDoAcohleToolStripMenuItem.ToolTipText = "Abrir o site do sistema acolhe";
		this.siteDoAcohleToolStripMenuItem.Click += new System.EventHandler(this.siteDoAcohleToolStripMenuItem_Click);
		// 
		// sobreToolStripMenuItem
		// 
		this.sobreToolStripMenuItem.Name = "sobreToolStripMenuItem";
		this.sobreToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
		this.sobreToolStripMenuItem.Text = "Sobre";
		this.sobreToolStripMenuItem.Click += new System.EventHandler(this.sobreToolStripMenuItem_Click);
		// 
		// listViewAcolhidos
		// 
		this.listViewAcolhidos.CheckBoxes = true;
		this.listViewAcolhidos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.Acolhido});
		this.listViewAcolhidos.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.listViewAcolhidos.Location = new System.Drawing.Point(8, 27);
		this.listViewAcolhidos.Name = "listViewAcolhidos";
		this.listViewAcolhidos.Size = new System.Drawing.Size(464, 324);
		this.listViewAcolhidos.TabIndex = 7;
		this.listViewAcolhidos.UseCompatibleStateImageBehavior = false;
		this.listViewAcolhidos.View = System.Windows.Forms.View.Details;
		// 
		// columnHeader1
		// 
		this.columnHeader1.Text = "Registro";
		// 
		// Acolhido
		// 
		this.Acolhido.Text = "Acolhido";
		this.Acolhido.Width = 375;
		// 
		// static_isSynchronized
		// 
		this.static_isSynchronized.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.static_isSynchronized.AutoSize = true;
		this.static_isSynchronized.Location = new System.Drawing.Point(4, 385);
		this.static_isSynchronized.Name = "static_isSynchronized";
		this.static_isSynchronized.Size = new System.Drawing.Size(10, 13);
		this.static_isSynchronized.TabIndex = 8;
		this.static_isSynchronized.Text = "-";
		// 
		// linkLabel1
		// 
		this.linkLabel1.AutoSize = true;
		this.linkLabel1.Location = new System.Drawing.Point(478, 234);
		this.linkLabel1.Name = "linkLabel1";
		this.linkLabel1.Size = new System.Drawing.Size(183, 13);
		this.linkLabel1.TabIndex = 9;
		this.linkLabel1.TabStop = true;
		this.linkLabel1.Text = "Não estou conseguindo reconhecer..";
		this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
		// 
		// label_modo_offline
		// 
		this.label_modo_offline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.label_modo_offline.AutoSize = true;
		this.label_modo_offline.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.label_modo_offline.Location = new System.Drawing.Point(586, 393);
		this.label_modo_offline.Name = "label_modo_offline";
		this.label_modo_offline.Size = new System.Drawing.Size(108, 20);
		this.label_modo_offline.TabIndex = 10;
		this.label_modo_offline.Text = "Modo offline";
		this.label_modo_offline.Click += new System.EventHandler(this.label_modo_offline_Click);
		// 
		// label_last_syncdown
		// 
		this.label_last_syncdown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.label_last_syncdown.AutoSize = true;
		this.label_last_syncdown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
		this.label_last_syncdown.Location = new System.Drawing.Point(4, 398);
		this.label_last_syncdown.Name = "label_last_syncdown";
		this.label_last_syncdown.Size = new System.Drawing.Size(10, 13);
		this.label_last_syncdown.TabIndex = 11;
		this.label_last_syncdown.Text = "-";
		// 
		// contextMenuListview
		// 
		this.contextMenuListview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.desligarAcolhidoToolStripMenuItem,
			this.desistenciaMenuItem,
			this.evasaoMenuItem,
			this.conclusaoMenuItem});
		this.contextMenuListview.Name = "contextMenuListview";
		this.contextMenuListview.Size = new System.Drawing.Size(134, 92);
		// 
		// desligarAcolhidoToolStripMenuItem
		// 
		this.desligarAcolhidoToolStripMenuItem.Name = "desligarAcolhidoToolStripMenuItem";
		this.desligarAcolhidoToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
		this.desligarAcolhidoToolStripMenuItem.Text = "Desligar";
		this.desligarAcolhidoToolStripMenuItem.Click += new System.EventHandler(this.desligarAcolhidoToolStripMenuItem_Click);
		// 
		// desistenciaMenuItem
		// 
		this.desistenciaMenuItem.Name = "desistenciaMenuItem";
		this.desistenciaMenuItem.Size = new System.Drawing.Size(133, 22);
		this.desistenciaMenuItem.Text = "Desistência";
		this.desistenciaMenuItem.Click += new System.EventHandler(this.desistenciaMenuItem_Click);
		// 
		// evasaoMenuItem
		// 
		this.evasaoMenuItem.Name = "evasaoMenuItem";
		this.evasaoMenuItem.Size = new System.Drawing.Size(133, 22);
		this.evasaoMenuItem.Text = "Evasão";
		this.evasaoMenuItem.Click += new System.EventHandler(this.evasaoMenuItem_Click);
		// 
		// conclusaoMenuItem
		// 
		this.conclusaoMenuItem.Name = "conclusaoMenuItem";
		this.conclusaoMenuItem.Size = new System.Drawing.Size(133, 22);
		this.conclusaoMenuItem.Text = "Conclusão";
		this.conclusaoMenuItem.Click += new System.EventHandler(this.conclusaoMenuItem_Click);
		// 
		// tecnicosToolStripMenuItem
		// 
		this.tecnicosToolStripMenuItem.Name = "tecnicosToolStripMenuItem";
		this.tecnicosToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
		this.tecnicosToolStripMenuItem.Text = "Tecnicos";
		this.tecnicosToolStripMenuItem.ToolTipText = "Cadastro de Horário";
		this.tecnicosToolStripMenuItem.Click += new System.EventHandler(this.tecnicosToolStripMenuItem_Click);
		// 
		// Form1
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(693, 447);
		this.Controls.Add(this.label_last_syncdown);
		this.Controls.Add(this.label_modo_offline);
		this.Controls.Add(this.linkLabel1);
		this.Controls.Add(this.static_isSynchronized);
		this.Controls.Add(this.listViewAcolhidos);
		this.Controls.Add(this.pictureBox1_overlay);
		this.Controls.Add(this.pictureBox_fp);
		this.Controls.Add(this.statusStrip1);
		this.Controls.Add(this.menuStrip1);
		this.Controls.Add(this.button_upload);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MainMenuStrip = this.menuStrip1;
		this.Margin = new System.Windows.Forms.Padding(2);
		this.MaximizeBox = false;
		this.Name = "Form1";
		this.Text = "Acolhe - Biometrico";
		this.Load += new System.EventHandler(this.Form1_Load);
		this.statusStrip1.ResumeLayout(false);
		this.statusStrip1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox1_overlay)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox_fp)).EndInit();
		this.menuStrip1.ResumeLayout(false);
		this.menuStrip1.PerformLayout();
		this.contextMenuListview.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Button button_upload;
	private System.Windows.Forms.OpenFileDialog openFileDialog1;
	private System.Windows.Forms.StatusStrip statusStrip1;
	private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
	private System.Windows.Forms.PictureBox pictureBox_fp;
	private System.Windows.Forms.PictureBox pictureBox1_overlay;
	private System.Windows.Forms.MenuStrip menuStrip1;
	private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem sairToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem sobreToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem sinchronizarToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem limparToolStripMenuItem;
	private System.Windows.Forms.ListView listViewAcolhidos;
	private System.Windows.Forms.ColumnHeader Acolhido;
	private System.Windows.Forms.Label static_isSynchronized;
	private System.Windows.Forms.ToolStripMenuItem siteDoAcohleToolStripMenuItem;
	private System.Windows.Forms.LinkLabel linkLabel1;
	private System.Windows.Forms.Label label_modo_offline;
	private System.Windows.Forms.Label label_last_syncdown;
	private System.Windows.Forms.ContextMenuStrip contextMenuListview;
	private System.Windows.Forms.ToolStripMenuItem desligarAcolhidoToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem desistenciaMenuItem;
	private System.Windows.Forms.ToolStripMenuItem evasaoMenuItem;
	private System.Windows.Forms.ToolStripMenuItem conclusaoMenuItem;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEnviarLog;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ToolStripMenuItem tecnicosToolStripMenuItem;
}
}
