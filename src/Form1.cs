/*
 * A desktop window that records attendance by fingerprint, identifying each scan against templates
 * loaded into a SourceAFIS engine. Form1_Load checks the local database and fills the engine
 * through Sync.PopulateAfis. It then fills the list view, asks for a login and, if the login
 * succeeds, starts upload and download workers. Last it starts a biometric worker, whose progress
 * reports reach handleInput. In REGULAR state a scan is identified against Sync.minuteaData; in
 * MULTIFINGER state it is forwarded to a MultiFingerRecognition window. A recognized id is stored
 * through Sync.StoreData, remembered in recentFingerprints and ticked in the list view. The
 * hasLoggedIn flag decides whether syncing, the context menu, log upload and the unsynced-close
 * prompt are available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using SourceAFIS.Simple;
using System.Security.Permissions;
using System.Reflection;
using Acolhe_bioregistration.Properties;
using AutoUpdaterDotNET;

namespace Acolhe_bioregistration
{
    /// <summary>
    /// Demands ControlAppDomain permission from callers; the constructor subscribes to the app
    /// domain's UnhandledException event.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
    public class Form1 : Form, IDisposable
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_upload;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// One engine shared by every instance; Form1_Load sets its Threshold to 35, which is what
        /// Identify uses before the per-person threshold check in handleInput.
        /// </summary>
        private static AfisEngine afis = new AfisEngine();
        private PictureBox pictureBox_fp;
        private PictureBox pictureBox1_overlay;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem sairToolStripMenuItem;
        private ToolStripMenuItem sobreToolStripMenuItem;
        private ToolStripMenuItem sinchronizarToolStripMenuItem;
        private ToolStripMenuItem limparToolStripMenuItem;
        private ListView listViewAcolhidos;
        private ColumnHeader Acolhido;
        private Label static_isSynchronized;
        private ToolStripMenuItem siteDoAcohleToolStripMenuItem;
        private LinkLabel linkLabel1;
        private Label label_modo_offline;
        private Label label_last_syncdown;
        /// <summary>
        /// Null means biometrics are off; bw_callbackRegister checks this field so reports that
        /// arrive after enableBiometrics(false) are dropped.
        /// </summary>
        private BiometricBackgroundWorker biometricBackgroundWorker;
        private Login login;
        /// <summary>
        /// Set to true only by a successful PerformLogin and never reset here; false means the
        /// window runs in offline mode.
        /// </summary>
        private bool hasLoggedIn = false;
        private BackgroundWorker uploadBackgroundWorker;
        private IsSynchronizedBackroundWorker isSynchronizedBackroundWorker;
        /// <summary>
        /// REGULAR identifies each scan against all loaded templates; MULTIFINGER sends scans to
        /// mfr until that window reports closed.
        /// </summary>
        private enum AppState { REGULAR, MULTIFINGER };
        private AppState appState = AppState.REGULAR;
        private MultiFingerRecognition mfr;
        private ContextMenuStrip contextMenuListview;
        private ToolStripMenuItem desligarAcolhidoToolStripMenuItem;
        private ToolStripMenuItem desistenciaMenuItem;
        private ToolStripMenuItem evasaoMenuItem;
        private ToolStripMenuItem conclusaoMenuItem;
        private ToolStripMenuItem toolStripMenuItemEnviarLog;
        private ColumnHeader columnHeader1;
        /// <summary>
        /// Ids recognized in this session; entries are appended and never removed here, so each
        /// person is stored at most once per session on the regular path.
        /// </summary>
        private List<FingerprintTimestamp> recentFingerprints = new List<FingerprintTimestamp>();
        /// <summary>
        /// Starts at DateTime's minimum value, so the first scan always passes the throttle in
        /// handleInput.
        /// </summary>
        private DateTime previousBiometricEntry = new DateTime();
        /// <summary>
        /// Minimum seconds between handled scans: handleInput sets it to 0.1 after a miss and 0.9
        /// after a match, so a finger left on the reader is not processed again at once.
        /// </summary>
        private double previousBiometricGrace = 0.1;

        /// <summary>
        /// Disposes the designer container, which owns contextMenuListview, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; button_upload starts hidden, and pictureBox1_overlay is placed here but
        /// reparented onto pictureBox_fp in Form1_Load.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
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
            this.button_upload.Click += new System.EventHandler(this.button1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 385);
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
            this.pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.red;
            this.pictureBox1_overlay.InitialImage = global::Acolhe_bioregistration.Properties.Resources.red;
            this.pictureBox1_overlay.Location = new System.Drawing.Point(134, 57);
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
            this.static_isSynchronized.AutoSize = true;
            this.static_isSynchronized.Location = new System.Drawing.Point(4, 354);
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
            this.label_modo_offline.AutoSize = true;
            this.label_modo_offline.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_modo_offline.Location = new System.Drawing.Point(586, 362);
            this.label_modo_offline.Name = "label_modo_offline";
            this.label_modo_offline.Size = new System.Drawing.Size(108, 20);
            this.label_modo_offline.TabIndex = 10;
            this.label_modo_offline.Text = "Modo offline";
            this.label_modo_offline.Click += new System.EventHandler(this.label_modo_offline_Click);
            // 
            // label_last_syncdown
            // 
            this.label_last_syncdown.AutoSize = true;
            this.label_last_syncdown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label_last_syncdown.Location = new System.Drawing.Point(4, 367);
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
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 407);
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

        /// <summary>
        /// Slot 0 holds the upload worker and slot 1 the download worker; bw_atualizar_cb clears a
        /// slot only when the finishing worker is still the one stored there.
        /// </summary>
        BackgroundWorker[] bw_synchronize = new BackgroundWorker[2];

        public Form1()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered first so that failures in Database.initialize and in the layout code are
            // also logged and shown.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

            // The database is initialized before any control exists; Form1_Load later relies on it
            // through Database.getInstance.
            Database.initialize();

            InitializeComponent();
            SettingsReader.InitializeDefaults();
        }

        /// <summary>
        /// Logs the full exception text, then shows the same text in a message box; the handler
        /// does not stop the process from ending.
        /// </summary>
        static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            Logger.log("Exception", e.ToString());
            MessageBox.Show(e.ToString());
        }

        /// <summary>
        /// Requests cancellation of the upload worker and drops the reference; it does not call the
        /// Dispose(bool) override or dispose the controls.
        /// </summary>
        public void Dispose()
        {
            if (uploadBackgroundWorker != null)
            {
                uploadBackgroundWorker.CancelAsync();
                uploadBackgroundWorker = null;
            }
        }

        /// <summary>
        /// Each call appends a new entry, so recognizing the same id twice leaves two entries.
        /// </summary>
        private void AddRecentFingerprint(int id)
        {
            recentFingerprints.Add(new FingerprintTimestamp(id));
        }

        /// <summary>
        /// Linear scan that returns true if any entry has the id, whatever its age.
        /// </summary>
        private bool RecentFingerprintContains(int id)
        {
            for (int i=0; i<recentFingerprints.Count; i++)
            {
                if (recentFingerprints[i].id == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the first entry with the id is checked; for example, if id 5 was added twice, only
        /// the older entry's isRecent result counts.
        /// </summary>
        private bool RecentFingerprintContainsRecent(int id)
        {
            for (int i = 0; i < recentFingerprints.Count; i++)
            {
                if (recentFingerprints[i].id == id)
                {
                    return recentFingerprints[i].isRecent();
                }
            }
            return false;
        }

        /// <summary>
        /// Enabling creates the worker only if none exists, so a second call does not start another
        /// reader loop; disabling disposes it and clears the field.
        /// </summary>
        private void enableBiometrics(bool b)
        {
            if (b)
            {
                if (biometricBackgroundWorker == null)
                    biometricBackgroundWorker = new BiometricBackgroundWorker(bw_callbackRegister, toolStripStatusLabel1, pictureBox_fp);
            } else
            {
                if (biometricBackgroundWorker != null)
                    biometricBackgroundWorker.Dispose();
                biometricBackgroundWorker = null;
            }
        }

        /// <summary>
        /// Runs on the UI thread for each report from the biometric worker, whose UserState carries
        /// a status label, an image, or both.
        /// </summary>
        private void bw_callbackRegister(object sender, ProgressChangedEventArgs e)
        {
            if (biometricBackgroundWorker == null)
                return;

            ImageLabel imageLabel = e.UserState as ImageLabel;
            string label = imageLabel.label;
            Bitmap image = imageLabel.bm;
            if (label != null)
            {
                toolStripStatusLabel1.Text = label;
                // When the reader is reported as disconnected, the manual upload button is
                // disabled.
                if (Strings.ReaderNotConnected.Equals(label))
                    button_upload.Enabled = false;
            }
            if (image != null)
            {
                // An image is identified only when the report has no status text, so reports that
                // carry a message only update the display.
                if (label == null || "".Equals(label))
                    handleInput(image);
            }
        }

        /// <summary>
        /// Picks the candidate to trust among Identify's results. An empty or null list gives null
        /// with fitness 0. With one candidate, or with several that share one Id (one person's
        /// several rows), it verifies against the first. Otherwise it keeps the highest Verify
        /// score; on a tie the earlier candidate stays, and if no score is above 0 the result is
        /// null. Example: scores 40, 52, 52 return the second candidate with fitness 52.
        /// </summary>
        private Person findBestPersonMatch(List<Person> people, Person person, out float fitness)
        {
            if (people == null || people.Count==0)
            {
                fitness = 0;
                return null;
            }
            if (people.Count==1)
            {
                fitness = afis.Verify(person, people[0]);
                return people[0];
            }

            float bestFitness = 0;
            Person bestPerson = null;

            // Check if all the people are the same ID
            bool onlySimilar = true;
            int prevId = people[0].Id;
            foreach(Person p2 in people)
                if (prevId != p2.Id)
                    onlySimilar = false;
            if (onlySimilar)
            {
                fitness = afis.Verify(person, people[0]);
                return people[0];
            }

            foreach (Person p2 in people) {
                float fitness2 = afis.Verify(person, p2);
                if (fitness2 > bestFitness)
                {
                    bestFitness = fitness2;
                    bestPerson = p2;
                }
            }
            fitness = bestFitness;
            return bestPerson;
        }

        private void handleInput(Bitmap image)
        {
            // Example: after a match the grace is 0.9 s, so a scan 0.5 s later is ignored, while
            // one 1.0 s later is handled.
            if ((DateTime.UtcNow - previousBiometricEntry).TotalSeconds>previousBiometricGrace)
            {
                // Limit how often fingerprints are handled
                previousBiometricEntry = DateTime.UtcNow;

                if (appState == AppState.REGULAR)
                {
                    // Builds a probe Person holding the single scanned print; Extract fills in its
                    // template before matching.
                    Fingerprint fp = new Fingerprint();
                    fp.AsBitmap = image;
                    Person person = new Person();
                    person.Fingerprints.Add(fp);
                    afis.Extract(person);

                    IEnumerable<Person> minuteaData = Sync.minuteaData;

                    // Iterate and get the person with highest score, over the threshold value
                    IEnumerable<Person> matchesEnum = afis.Identify(person, minuteaData);
                    List<Person> matches = matchesEnum.ToList();
                    float fitness;
                    Person p = findBestPersonMatch(matches, person, out fitness);

                    pictureBox_fp.Image = image;

                    // Each person has their own threshold from the database, for example fitness
                    // 40 against a stored threshold of 45 is treated as not recognized even though
                    // Identify returned the person.
                    if (p == null || fitness<Database.getThreshold(p.Id))
                    {
                        toolStripStatusLabel1.Text = Strings.FingerprintNotRecognized;
                        pictureBox1_overlay.Image = Resources.red;
                        previousBiometricGrace = 0.1;
                        return;
                    }

                    // Only the first recognition in a session is stored; repeats show green and
                    // the success text without a new record.
                    if (!RecentFingerprintContains(p.Id))
                    {
                        // Verifies again against the chosen person so the logged and stored score
                        // belongs to that exact match; the score is truncated to int for storage.
                        float fitness2 = afis.Verify(person, p);
                        Logger.log("handleInput", "Acolhido " + p.Id + " reconhecido f=" + fitness2);
                        pictureBox1_overlay.Image = Resources.green;
                        // Stores the template of the scanned print, not the template already
                        // loaded for the person.
                        Sync.StoreData(p.Id, person.Fingerprints[0].Template, (int)fitness2);

                        AddRecentFingerprint(p.Id);
                        toolStripStatusLabel1.Text = Strings.FingerprintRegistered;

                        previousBiometricGrace = 0.9;

                        foreach (ListViewItem item in listViewAcolhidos.Items)
                        {
                            int? id = item.Tag as int?;
                            if (id != null)
                                if (id == p.Id && id != null)
                                {
                                    // The ItemCheck handler reverts every check change, so it is
                                    // removed while the code ticks the row and added back
                                    // afterwards.
                                    listViewAcolhidos.ItemCheck -= listView_ItemCheck;
                                    item.Checked = true;
                                    // Black replaces any warning colour set by
                                    // populateAcolhidoListview for this row.
                                    item.ForeColor = Color.Black;
                                    listViewAcolhidos.ItemCheck += listView_ItemCheck;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        pictureBox1_overlay.Image = Resources.green;
                        toolStripStatusLabel1.Text = Strings.FingerprintRegistered;
                        previousBiometricGrace = 0.9;
                        return;
                    }
                } 
                else if (appState == AppState.MULTIFINGER)
                {
                    if (mfr != null)
                    {
                        // The recognition window takes scans until it marks itself closed; at that
                        // point the state returns to REGULAR whether or not its scores passed.
                        mfr.handleInput(image);
                        if (mfr.closed)
                        {
                            appState = AppState.REGULAR;
                            if (mfr.checkScoreConditions())
                            {
                                int upd_id = mfr.getId();
                                // The id is recorded so later regular scans of this person are
                                // shown as recognized without being stored again.
                                AddRecentFingerprint(upd_id);

                                foreach (ListViewItem item in listViewAcolhidos.Items)
                                {
                                    int? id = item.Tag as int?;
                                    if (id != null)
                                        if (id == upd_id)
                                        {
                                            listViewAcolhidos.ItemCheck -= listView_ItemCheck;
                                            item.Checked = true;
                                            listViewAcolhidos.ItemCheck += listView_ItemCheck;
                                            break;
                                        }
                                }

                                byte[] combinedBuffer = null;
                                int fitness = -1;
                                // Supplies the best score and the template bytes that are stored
                                // for this person.
                                mfr.getBestMatch(out fitness, out combinedBuffer);
                                Logger.log("handleInput", "Acolhido " + upd_id + " reconhecido (multi) f=" + fitness);

                                Sync.StoreData(upd_id, combinedBuffer, fitness);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs in first if needed, then uploads on the UI thread, so the window does not respond
        /// until SyncUp returns.
        /// </summary>
        private void button1_Click(System.Object sender, System.EventArgs e)
        {
            if (!hasLoggedIn)
            {
                string lastUsername = Properties.Settings.Default["username"] as string;
                if (!PerformLogin("" + lastUsername))
                    return;
            }

            string errorString;
            if (Sync.SyncUp(out errorString))
                toolStripStatusLabel1.Text = "Sync complete";
            else
                toolStripStatusLabel1.Text = String.Format("Sync incomplete ({0})", errorString);
        }

        public void ReceiveArguments(string[] arguments)
        {
        }

        private void sairToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void sobreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // lastSync holds seconds since the Unix epoch in UTC; for example 86400 is one day
            // after the epoch, which is then shown in local time.
            long lastSync = (long)Properties.Settings.Default["lastSync"];
            String dateString = "data desconhecido";
            if (lastSync > 0) {
                DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime dtDateTime1 = dtDateTime.AddSeconds(lastSync);
                dtDateTime1 = dtDateTime1.ToLocalTime();

                dateString = dtDateTime1.ToShortDateString() + " " + dtDateTime1.ToShortTimeString();
            }

            int unsendDataCounter = 0;
            try {
                // Every file in the two data directories counts as unsent data; directories that
                // do not exist are skipped by the Where filter.
                foreach (string path in new string[] { SettingsReader.dataDirectory, SettingsReader.directory }.Where(Directory.Exists)) {
                    foreach (string f in Directory.EnumerateFiles(path)) {
                        unsendDataCounter++;
                    }
                }
            }
            catch (DirectoryNotFoundException ex)
            {

            }

            String info = "\nAtualizar acolhidos: " + dateString +
                "\nDados não enviados: " + unsendDataCounter +
                "\nAcolhidos: " + Database.getNumPacients();

            MessageBox.Show(
                "Programa para cadastramento de dados biometricos na sistema Acolhe.\n" + info,
                "Sobre", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // A TypeInitializationException from the database is treated as a missing SQL CE
            // runtime; the installer name offered depends on whether the OS is 64-bit.
            try
            {
                Database.getInstance();
            }
            catch(TypeInitializationException ex)
            {
                string arch;
                if (Environment.Is64BitOperatingSystem)
                    arch = "SSCERuntime_x64-PTB.exe";
                else
                    arch = "SSCERuntime_x86-PTB.exe";
                MessageBox.Show("SqlCE não foi encontrado.\n\nFavor, baixe e instale o SqlCE no link:\nhttp://www.microsoft.com/pt-br/download/details.aspx?id=17876\nArquivo: "+arch, "Erro");
                Process.Start("http://www.microsoft.com/pt-br/download/details.aspx?id=17876");
                MessageBox.Show(ex.ToString());
                this.Close();
                return;
            }


            // Check that the PC clock is not set before the build date
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            DateTime baseDate = new DateTime(2000, 1, 1);
            DateTime dt = baseDate.AddDays(version.Build);
            DateTime verificationDt = (dt.AddDays(-1)).AddSeconds(version.Revision * 2);
            if (System.DateTime.Today < verificationDt)
            {
                MessageBox.Show("Favor, verifique a data e hora no seu PC.", "Erro");
            }


            // Without loaded templates no scan can be identified, so the window closes.
            if (!Sync.PopulateAfis())
            {
                this.Close();
                return;
            }

            afis.Threshold = 35;

            // Making the overlay a child of the fingerprint box lets its transparent background
            // show the scan beneath; its location is then relative to the new parent.
            pictureBox1_overlay.BackColor = Color.Transparent;
            pictureBox1_overlay.Parent = pictureBox_fp;
            pictureBox1_overlay.Location = new Point(0, 0);
            pictureBox1_overlay.Image = null;

            populateAcolhidoListview();

            string lastUsername = Properties.Settings.Default["username"] as string;
            // A failed or cancelled login leaves the window in offline mode, with no sync workers,
            // network monitor or update check.
            if (PerformLogin("" + lastUsername))
            {
                uploadBackgroundWorker = Sync.GetBackgroundWorker();
                // Going through the menu handler also sets the 30-unit cooldown, so a manual sync
                // right after start-up is skipped.
                sinchronizarToolStripMenuItem_Click(null, null);
                NetMonitor.initialize();
            }
            isSynchronizedBackroundWorker = new IsSynchronizedBackroundWorker(static_isSynchronized);

            // The update check runs only when logged in, and any exception from starting it is
            // ignored so start-up continues.
            AutoUpdaterDotNET.AutoUpdater.LetUserSelectRemindLater = false;
            AutoUpdaterDotNET.AutoUpdater.RemindLaterTimeSpan = RemindLaterFormat.Hours;
            AutoUpdaterDotNET.AutoUpdater.RemindLaterAt = 1;
            try {
                if (hasLoggedIn)
                {
                    label_modo_offline.Visible = false;
                    AutoUpdater.Start("https://portal.example/update.xml");
                }
            }
            catch (Exception ex) {}

            // Attached only here, so the early Close calls above skip the month-end warnings and
            // the unsynced-close prompt.
            this.FormClosing += Form1_FormClosing;

            if (!hasLoggedIn)
            {
                label_modo_offline.Visible = true;
            }

            long lastSync = (long)Properties.Settings.Default["lastSync"];
            String dateString = "Data desconhecido";
            if (lastSync > 0) {
                DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime dtDateTime1 = dtDateTime.AddSeconds(lastSync);
                dtDateTime1 = dtDateTime1.ToLocalTime();

                dateString = dtDateTime1.ToShortDateString() + " " + dtDateTime1.ToShortTimeString();
            }
            label_last_syncdown.Text = "Baixou acolhidos: " + dateString;

            // The overlay stays red until the first match; biometrics start last, after the list
            // is filled, so a match can always find its row.
            pictureBox1_overlay.Image = Resources.red;
            enableBiometrics(true);

            // Offline the context menu is disabled, so the discharge actions cannot run without a
            // login.
            contextMenuListview.Enabled = hasLoggedIn;
            listViewAcolhidos.MouseClick += listViewAcolhidos_MouseClick;

            Logger.log("Form1_Load", "Abriu a programa, offline=" + !hasLoggedIn);
        }

        void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The first warning fires on the last day of the month when the status label still
            // reports pending data. Otherwise, before the 15th, it fires once if a pending file's
            // month number is lower than today's or its year is earlier. For example, on 10 March
            // a file written on 28 February triggers it.
            DateTime dt = System.DateTime.Today;
            DateTime lastDayofMonth = new DateTime(dt.Year, dt.Month, DateTime.DaysInMonth(dt.Year, dt.Month));

            if (static_isSynchronized.Text.Contains("Falta sincronizar") && lastDayofMonth.Day == dt.Day)
            {
                MessageBox.Show("É essencial que os dados sejam sincronizados no final do mês!\n\nAinda falta sincronizar dados para a prestacão das contas!");
            } else if (dt.Day < 15)
            {
                bool found = false;
                foreach (string path in new string[] { SettingsReader.dataDirectory, SettingsReader.directory }.Where(Directory.Exists))
                {
                    foreach (string f in Directory.EnumerateFiles(path))
                    {
                        FileInfo fi = new FileInfo(f);
                        DateTime lastModified = fi.LastWriteTime;
                        if (lastModified.Month < dt.Month || lastModified.Year < dt.Year)
                        {
                            MessageBox.Show("É essencial que os dados sejam sincronizados no final do mês!\n\nAinda falta sincronizar dados para a prestacão das contas!");
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        break;
                }
            }



            // When logged in with pending data, the user must confirm; answering No cancels the
            // close.
            if (static_isSynchronized.Text.Contains("Falta sincronizar") && hasLoggedIn)
            {
                if(MessageBox.Show("Tem certeza que quer fechar antes de sinchronizar?","Tem certeza?", MessageBoxButtons.YesNo)==System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the database and resets every checkbox to unchecked, so a refresh
        /// after a download drops this session's ticks. The ItemCheck handler is removed while
        /// items are added and restored at the end.
        /// </summary>
        private void populateAcolhidoListview()
        {
            listViewAcolhidos.Items.Clear();
            listViewAcolhidos.ItemCheck -= listView_ItemCheck;
            List<Database.NameId> names = Database.getPacientNames();

            // Only show one, since there are multiple database rows
            // of the same pacient
            SortedSet<int> nameSet = new SortedSet<int>();

            // With no people the list gets a placeholder row without a Tag; code that works by Tag
            // skips it.
            if (names.Count == 0) {
                ListViewItem item = new ListViewItem("-");
                item.SubItems.Add("Falta sincronizar..");

                listViewAcolhidos.Items.Add(item);
            }
            else
            {
                Dictionary<long, int> last7dayregistrations = Database.getLastRegistered();
                foreach (Database.NameId n in names) {
                    // The database can return several rows per person; nameSet keeps the first row
                    // that has fingerprints. A row without fingerprints is not added to nameSet,
                    // so a later row for the same id can still appear.
                    if (!nameSet.Contains((int)n.id))
                    {
                        ListViewItem item = new ListViewItem(""+n.id);

                        if (n.numFingerprints > 0) {
                            item.SubItems.Add(n.name);
                            item.Tag = (int)n.id;
                            item.Checked = false;

                            // Counts come from Database.getLastRegistered: a count of exactly 4
                            // colours the row dark salmon and 5 or more colours it red.
                            if (last7dayregistrations.ContainsKey(n.id))
                                if (last7dayregistrations[n.id] == 4)
                                    item.ForeColor = Color.DarkSalmon;
                                else if (last7dayregistrations[n.id] >= 5)
                                    item.ForeColor = Color.Red;

                            listViewAcolhidos.Items.Add(item);
                            nameSet.Add((int)n.id);
                        }
                    }
                }
            }
            listViewAcolhidos.ItemCheck += listView_ItemCheck;
        }

        /// <summary>
        /// Restores the current value, so checkboxes cannot be changed with the mouse; only code
        /// that removes this handler can tick a row.
        /// </summary>
        private void listView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            e.NewValue = e.CurrentValue;
        }

        /// <summary>
        /// Shows the login dialog modally; any result other than OK returns false and leaves
        /// hasLoggedIn unchanged. The dialog is disposed in both cases. On success the host name
        /// and user name come from SettingsReader and are saved to user settings.
        /// </summary>
        public bool PerformLogin(string username)
        {
            // Open login window
            this.login = new Login(username);
            this.login.StartPosition = FormStartPosition.CenterScreen;
            try
            {
                if (this.login.ShowDialog() != DialogResult.OK)
                {
                    toolStripStatusLabel1.Text = Strings.LoginErrorUserPass;
                    return false;
                }

                Properties.Settings.Default["hostname"] = SettingsReader.HOSTNAME;
            }
            finally
            {
                this.login.Dispose();
                this.login = null;
            }

            hasLoggedIn = true;
            toolStripStatusLabel1.Text = Strings.LoginSuccess;
            Properties.Settings.Default["username"] = SettingsReader.username;
            Properties.Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// Runs on a worker thread and reports to bw_atualizar_cb. A true argument uploads,
        /// reporting 0 or 1 and then 100 when done; anything else downloads, reporting 2 or 3 and
        /// then 99. Time changes are sent even when SyncUp fails, while the threshold download runs
        /// only after a successful SyncDown.
        /// </summary>
        private static void bw_atualizar(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // If true, then sync up -- false, sync down
            bool syncUp = (e.Argument != null && ((bool)e.Argument));

            string errorString = "";
            if (syncUp)
            {
                if (Sync.SyncUp(out errorString)) {
                    worker.ReportProgress(0, "Sync 50%");
                } else {
                    worker.ReportProgress(1, String.Format("Sync incomplete ({0})", errorString));
                }
                errorString = "";
                Sync.SyncTimechanges(out errorString);
                worker.ReportProgress(100, "");
            }
            else
            {
                if (Sync.SyncDown(out errorString)) {
                    Sync.SyncDownThreshold(out errorString);
                    worker.ReportProgress(2, "Sync 100%");
                } else {
                    worker.ReportProgress(3, String.Format("Could not update ({0})", errorString));
                }
                worker.ReportProgress(99, "");
            }
        }

        /// <summary>
        /// Runs on the UI thread. Codes below 80 carry status text. Code 100 frees the upload slot
        /// and 99 frees the download slot and rebuilds the list, each only if the sender is still
        /// the stored worker. Code 2 also refreshes the last-download label.
        /// </summary>
        private void bw_atualizar_cb(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 80)
            {
                toolStripStatusLabel1.Text = e.UserState as string;
            }
            else if(e.ProgressPercentage== 100)
            {
                if (bw_synchronize[0] == sender)
                    bw_synchronize[0] = null;
            }
            else if (e.ProgressPercentage == 99)
            {
                if (bw_synchronize[1] == sender)
                    bw_synchronize[1] = null;
                populateAcolhidoListview();
            }

            if (e.ProgressPercentage == 2)
            {
                long lastSync = (long)Properties.Settings.Default["lastSync"];
                String dateString = "Data desconhecido";
                if (lastSync > 0) {
                    DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime dtDateTime1 = dtDateTime.AddSeconds(lastSync);
                    dtDateTime1 = dtDateTime1.ToLocalTime();

                    dateString = dtDateTime1.ToShortDateString() + " " + dtDateTime1.ToShortTimeString();
                }
                label_last_syncdown.Text = "Baixou acolhidos: " + dateString;
            }
        }

        /// <summary>
        /// Earliest timestamp for the next manual sync, in FingerprintTimestamp.getTimestamp units;
        /// the log text treats the added 30 as 30 seconds.
        /// </summary>
        private long manualSyncCooldown = 0;
        private void sinchronizarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FingerprintTimestamp.getTimestamp() >= manualSyncCooldown)
            {
                // The cooldown is set before the login check, so an offline click also starts a
                // new waiting period.
                manualSyncCooldown = FingerprintTimestamp.getTimestamp() + 30;

                if (hasLoggedIn)
                {
                    if (!hasLoggedIn)
                    {
                        string lastUsername = Properties.Settings.Default["username"] as string;
                        if (!PerformLogin("" + lastUsername))
                            return;
                    }

                    // Cancel all workers
                    foreach (BackgroundWorker bw in bw_synchronize)
                    {
                        // CancelAsync only sets CancellationPending, which bw_atualizar does not
                        // read, so earlier workers run to the end; because their slots are
                        // replaced, their final reports do not clear the new workers' slots.
                        if (bw != null)
                            bw.CancelAsync();
                    }

                    // Start the upload worker and the download worker
                    for (int i = 0; i < bw_synchronize.Length; i++)
                    {
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.WorkerSupportsCancellation = true;
                        bw.WorkerReportsProgress = true;
                        bw.DoWork += new DoWorkEventHandler(bw_atualizar);
                        bw.ProgressChanged += new ProgressChangedEventHandler(bw_atualizar_cb);
                        // Index 0 gets true and uploads; index 1 gets false and downloads, both
                        // running at the same time.
                        bw.RunWorkerAsync(i == 0);
                        bw_synchronize[i] = bw;
                    }
                }
                else
                {
                    MessageBox.Show("O aplicativo esta no modo offline.\nAcesso ao internet esta desativado.\n\nFavor entre usando o botão de Login.", "Modo offline");
                }
            }
            else
            {
                Logger.log("Menu:Sincronizar", "Sincronizacão abortada, já sincronizou nos ultimos 30 segundos.");
            }
        }

        private void limparToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Isso vai resetar o aplicativo? Vai ter que sincronizar o aplicativo depois.\nEsta com certeza que quer continuar?", "Aviso", 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                // Clears all user settings and deletes the database file from the working
                // directory; closing still runs Form1_FormClosing.
                Properties.Settings.Default.Reset();
                File.Delete("acolhe8.sdf");
                this.Close();
            }
        }

        private void siteDoAcohleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://portal.example/site");
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only rows with a Tag that are not ticked yet are offered, since ticked people were
            // already recognized in this session.
            List<Database.SqlFingerprint> unchecked_rows = new List<Database.SqlFingerprint>();

            // Pass the unchecked rows to filter
            foreach (ListViewItem item in listViewAcolhidos.Items)
            {
                int? id = item.Tag as int?;
                if (id != null)
                    if (!item.Checked)
                    {
                        Database.SqlFingerprint sf = new Database.SqlFingerprint();
                        sf.id = (int)id;
                        unchecked_rows.Add(sf);
                    }
            }

            MultiFingerPickPacient f = new MultiFingerPickPacient();
            f.setData(unchecked_rows, Database.getPacientNames());
            if (f.ShowDialog() == DialogResult.OK)
            {
                int index = -1;
                // The loop keeps going after a hit, so the last entry for the id with at least ten
                // prints is used.
                for (int i = 0; i < Sync.minuteaData.Count; i++)
                    if (Sync.minuteaData[i].Id == f.id)
                        if (Sync.minuteaData[i].Fingerprints.Count >= 10)
                            index = i;

                if (index != -1)
                {
                    mfr = new MultiFingerRecognition(Sync.minuteaData[index], (int)Properties.Settings.Default["threshold"]);
                    // The recognition window is shown without blocking, and the new state sends
                    // the following scans to it through handleInput.
                    mfr.Show();
                    appState = AppState.MULTIFINGER;
                }
                else
                {
                    MessageBox.Show("Não consegiu achar biometria suficiente do acolhido.\nPode ser que o acolhido não tem 10 digitais cadastrado no sistema.", "Erro");
                }
            }
            f.Dispose();
        }

    private void label_modo_offline_Click(object sender, EventArgs e)
    {

    }

    private void listViewAcolhidos_MouseClick(object sender, MouseEventArgs e)
    {
        // The menu opens only when the right-click lands on the focused row and that row has a
        // Tag, which excludes the placeholder row.
        if (e.Button == MouseButtons.Right)
            if(listViewAcolhidos.FocusedItem!=null)
                if (listViewAcolhidos.FocusedItem.Bounds.Contains(e.Location) && listViewAcolhidos.FocusedItem != null && listViewAcolhidos.FocusedItem.Tag != null)
                    this.contextMenuListview.Show(Cursor.Position);
    }

    /// <summary>
    /// Passes the type code and the person's id to DesligamentoForm; the row is removed from the
    /// list only when that form returns OK.
    /// </summary>
    private void doDesligamentoAcolhido(int type)
    {
        ListViewItem item = listViewAcolhidos.FocusedItem;
        if (item != null && item.Tag != null)
        {
            DesligamentoForm df = new DesligamentoForm(type, (int)item.Tag);
            if (df.ShowDialog() == DialogResult.OK)
            {
                listViewAcolhidos.Items.Remove(item);
            }
            df.Dispose();
        }
    }

    private void desligarAcolhidoToolStripMenuItem_Click(object sender, EventArgs e)
    {
        doDesligamentoAcolhido(9);
    }

    private void desistenciaMenuItem_Click(object sender, EventArgs e)
    {
        doDesligamentoAcolhido(8);
    }

    private void evasaoMenuItem_Click(object sender, EventArgs e)
    {
        doDesligamentoAcolhido(10);
    }

    private void conclusaoMenuItem_Click(object sender, EventArgs e)
    {
        doDesligamentoAcolhido(7);
    }

    private void toolStripMenuItemEnviarLog_Click(object sender, EventArgs e)
    {
        // Offline the log is not sent; when logged in the upload runs on the UI thread.
        if (hasLoggedIn)
        {
            Sync.SyncUp_Logfile();
        }
        else
        {
            MessageBox.Show("O aplicativo esta no modo offline.\nAcesso ao internet esta desativado.\n\nFavor entre usando o botão de Login.", "Modo offline");
        }
    }
  }
}
