/*
 * The main window of a fingerprint attendance app. It loads residents from the local database into
 * a checkbox list, asks for a login, and, if the login succeeds, starts the upload workers and an
 * initial sync. It then listens to a fingerprint reader. Each scan goes from
 * BiometricBackgroundWorker through OnFingerprintRead to AfisScanner, whose OnProcessComplete
 * handler updates the pictures, stores the record and ticks the matching row. While _appState is
 * Multifinger, scans are also fed through HandleInput to a MultiFingerRecognition window.
 * _hasLoggedIn decides whether any network action (sync, log upload, context menu) is allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

using log4net;
using System.Diagnostics;
using SourceAFIS.Simple;
using System.IO;

using Acolhe_bioregistration.Biometrics;
using System.Threading;
using Acolhe_bioregistration.Sync;
using System.Drawing;
using Acolhe_bioregistration.Model;
using Acolhe_bioregistration.UI.Tecnico;
using Acolhe_bioregistration.Util;
using Newtonsoft.Json;
using AutoUpdaterDotNET;

namespace Acolhe_bioregistration.UI {
[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
public partial class Form1 : Form {
	/// <summary>
	/// The reader worker, or null when the reader is off. EnableBiometrics creates and disposes it,
	/// and the técnicos flow borrows it.
	/// </summary>
	private BiometricBackgroundWorker _biometricBackgroundWorker;
	private AfisScanner _afisScanner;
	private Login _login;
	private bool _hasLoggedIn;
	/// <summary>
	/// Minimum gap, in seconds, between two images that HandleInput accepts.
	/// </summary>
	private double _previousBiometricGrace = 0.1;
	/// <summary>
	/// FingerprintTimestamp value before which a manual sync is refused. Each accepted sync moves
	/// it 30 units ahead.
	/// </summary>
	private long _manualSyncCooldown;
	/// <summary>
	/// Starts at DateTime.MinValue, so the first image always passes the gap check in HandleInput.
	/// </summary>
	private DateTime _previousBiometricEntry;
	/// <summary>
	/// In Regular, matches come from AfisScanner only. In Multifinger, images also go to _mfr until
	/// it closes.
	/// </summary>
	private AppState _appState;
	/// <summary>
	/// Slot 0 uploads resident records from UploadQueueAcolhidos and slot 1 uploads técnico
	/// records. Both are filled only after a login and are disposed when the form closes.
	/// </summary>
	private readonly UploadWorker[] _uploadBackgroundWorkers = new UploadWorker[2];
	/// <summary>
	/// Slot 0 runs the full update and slot 1 runs the sync down. A slot is cleared when its worker
	/// reports 100 or 99.
	/// </summary>
	private readonly BackgroundWorker[] _bwSynchronize = new BackgroundWorker[2];

	private MultiFingerRecognition _mfr;

	private static readonly ILog Logger = LogManager.GetLogger(typeof (Form1));
	/// <summary>
	/// Its Threshold is set to 35 in Form1_Load.
	/// </summary>
	private static readonly AfisEngine Afis = new AfisEngine();

	public enum AppState {
		Regular,
		Multifinger
	}

	public Form1() {
		// Registered before the database and the controls are initialised, so any later unhandled
		// exception is logged and shown in a message box.
		AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
		Database.Initialize();
		InitializeComponent();
		SettingsReader.InitializeDefaults();
	}

	private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args) {
		var e = (Exception) args.ExceptionObject;
		Logger.Warn(e);
		MessageBox.Show(e.ToString());
	}

	/// <summary>
	/// True creates a worker (with 200) only when none exists, so repeated calls never subscribe
	/// twice. False unsubscribes before disposing, so no late scan reaches the form.
	/// </summary>
	private void EnableBiometrics(bool b) {
		if(b) {
			if(_biometricBackgroundWorker == null) {
				_biometricBackgroundWorker = new BiometricBackgroundWorker(200);
				_biometricBackgroundWorker.OnScanComplete += OnFingerprintRead;
			}
		} else {
			if(_biometricBackgroundWorker != null)
				_biometricBackgroundWorker.OnScanComplete -= OnFingerprintRead;
			Logger.Debug("Desativando leitor biometrico");
			_biometricBackgroundWorker?.Dispose();
			_biometricBackgroundWorker = null;
		}
	}

	/// <summary>
	/// Runs on the reader's thread. A non-null label is a status message for the status bar. An
	/// image with an empty label is a scan: it goes to AfisScanner for regular matching and,
	/// through a blocking Invoke on the UI thread, to HandleInput for the multi-finger flow.
	/// </summary>
	private void OnFingerprintRead(object sender, EventArgs args) {
		if(_biometricBackgroundWorker == null || Disposing || IsDisposed)
			return;
		ImageScanEvent ievent = args as ImageScanEvent;
		string label = ievent.Label;
		Bitmap fingerprint = ievent.Image;
		if(label != null) {
			SetToolstrip(label);
			if(Strings.ReaderNotConnected.Equals(label))
				SetEnabledState(button_upload, false);
		}
		if(fingerprint != null && string.IsNullOrEmpty(label)) {
			_afisScanner.HandleInput(fingerprint, label);
			#pragma warning disable 612
			Invoke((MethodInvoker) delegate { HandleInput(fingerprint); });
			#pragma warning restore 612
		}
	}

	/// <summary>
	/// Re-enters itself on the UI thread when called from a worker thread, so the control is
	/// changed only on the thread that owns it.
	/// </summary>
	private void SetEnabledState(Control c, bool enabled) {
		if(InvokeRequired) {
			#pragma warning disable 612
			Invoke((MethodInvoker) delegate { SetEnabledState(c, enabled); });
			#pragma warning restore 612
			return;
		}
		c.Enabled = enabled;
	}

	private void SetToolstrip(string label) {
		if(InvokeRequired) {
			#pragma warning disable 612
			Invoke((MethodInvoker) delegate { SetToolstrip(label); });
			#pragma warning restore 612
			return;
		}
		toolStripStatusLabel1.Text = label;
	}

	/// <summary>
	/// Drops images that arrive within _previousBiometricGrace of the last accepted one. With the
	/// last one at 10.00 s, an image at 10.05 s (gap 0.05) is ignored and one at 10.20 s is
	/// accepted. After _mfr closes, the state returns to Regular whatever the score; the row is
	/// ticked and the best template stored only when the score conditions hold.
	/// </summary>
	private void HandleInput(Bitmap image) {
		if((DateTime.UtcNow - _previousBiometricEntry).TotalSeconds > _previousBiometricGrace) {
			_previousBiometricEntry = DateTime.UtcNow;
			//Regular -> Handled by AfisScanner class
			if(_appState == AppState.Multifinger && _mfr != null) {
				_mfr.handleInput(image);
				if(_mfr.closed) {
					_appState = AppState.Regular;
					if(_mfr.checkScoreConditions()) {
						int upd_id = _mfr.getId();
						// mark the acolhido as read
						foreach(ListViewItem item in listViewAcolhidos.Items) {
							if(item.Tag as int? == upd_id) {
								// listView_ItemCheck undoes every checkbox change, so it is
								// detached while the code ticks the row and attached again after.
								listViewAcolhidos.ItemCheck -= listView_ItemCheck;
								item.Checked = true;
								listViewAcolhidos.ItemCheck += listView_ItemCheck;
								break;
							}
						}

						byte[] template = null;
						int fitness = -1;
						// The -1 and null starting values are replaced by the out parameters.
						_mfr.getBestMatch(out fitness, out template);

						Logger.Info($"Acolhido {upd_id} reconhecido (multi) f={fitness}");
						Synchronizer.StoreData(upd_id, template, fitness);
					}
				}
			}
		}
	}

	public void ReceiveArguments(string[] arguments) {

	}

	private void sairToolStripMenuItem_Click(object sender, EventArgs e) {
		Close();
	}

	private void sobreToolStripMenuItem_Click(object sender, EventArgs e) {
		// lastSync is stored as Unix seconds, and 0 or less means no sync yet. For example, 86400
		// becomes 2 Jan 1970 00:00 UTC, which is then shown in local time.
		long lastSync = (long) Properties.Settings.Default["lastSync"];
		string dateString = "data desconhecido";
		if(lastSync > 0) {
			DateTime orig = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			DateTime ldt = orig.AddSeconds(lastSync);
			ldt = ldt.ToLocalTime();
			dateString = ldt.ToShortDateString() + " " + ldt.ToShortTimeString();
		}
		// Count files not sent
		var numfiles = 0;
		try {
			// A missing waiting-records folder leaves the count at 0.
			numfiles += SettingsReader.WaitingRecords.Count();
		} catch(DirectoryNotFoundException) {
		}
		var additionalInfo = $"\nAtualizar acolhidos: {dateString}";
		additionalInfo += $"\nDados não enviados: {numfiles}";
		additionalInfo += $"\nAcolhidos: {Database.GetNumPacients()}";
		MessageBox.Show("Programa para cadastramento de dados biometricos na sistema Acolhe.\n" + additionalInfo, "Sobre", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	}

	private void Form1_Load(object sender, EventArgs e) {
		if(Thread.CurrentThread.Name == null)
			Thread.CurrentThread.Name = "UI";
		try {
			// test if Sql CE is installed
			Database.GetInstance();
		}
		catch(TypeInitializationException ex) {
			// sqlce failed to initialize!
			string filename = Environment.Is64BitOperatingSystem ? "SSCERuntime_x64-PTB.exe" : "SSCERuntime_x86-PTB.exe";
			MessageBox.Show("SqlCE não foi encontrado.\n\nFavor, baixe e instale o SqlCE no link:\nhttp://www.microsoft.com/pt-br/download/details.aspx?id=17876\nArquivo: "+filename, "Erro");
			Process.Start("http://www.microsoft.com/pt-br/download/details.aspx?id=17876");
			MessageBox.Show(ex.ToString());
			Close();
			return;
		}
		// Test date
		if(DateTime.Today < VersionUtil.BuildDate)
			MessageBox.Show("Favor, verifique a data e hora no seu PC.", "Erro");
		// Load the Afis while trying to login
		if(Synchronizer.PopulateAfis()) {
			_afisScanner = new AfisScanner(Synchronizer.MinuteaData);
		} else {
			Close();
			return;
		}
		Afis.Threshold = 35;

		// Reparenting the overlay onto the fingerprint picture lets its transparent background
		// show the scan beneath. The location (0, 0) is now relative to pictureBox_fp.
		pictureBox1_overlay.BackColor = Color.Transparent;
		pictureBox1_overlay.Parent = pictureBox_fp;
		pictureBox1_overlay.Location = new Point(0, 0);
		pictureBox1_overlay.Image = null;

		PopulateAcolhidoListview();

		//Login
		var username = Properties.Settings.Default["username"] as string;
		// Only a successful login creates the upload workers, queues técnico files left in
		// TecnicoController.Folder, runs the first sync and starts NetMonitor. Otherwise the app
		// stays offline.
		if(PerformLogin(username ?? "")) {
			// setup the Upload Worker
			_uploadBackgroundWorkers[0] = new UploadWorker(SettingsReader.UrlSyncup, Synchronizer.UploadQueueAcolhidos);
			// Técnicos' records that an earlier run left unsent are queued too.
			foreach(FileInfo file in Directory.CreateDirectory(TecnicoController.Folder).EnumerateFiles())
				Synchronizer.UploadQueueTecnicos.Enqueue(file.FullName);
			_uploadBackgroundWorkers[1] = new UploadWorker(SettingsReader.UrlSyncupTecnico, Synchronizer.UploadQueueTecnicos);
			// Do a initial synchronization
			sinchronizarToolStripMenuItem_Click(null, null);
			NetMonitor.Initialize();
		}
		// No reference is kept; the worker is handed the label it updates.
		new IsSynchronizedBackroundWorker(static_isSynchronized);

		// With Hours and 1, a "remind later" choice defers the update prompt by one hour.
		AutoUpdater.LetUserSelectRemindLater = false;
		AutoUpdater.RemindLaterTimeSpan = RemindLaterFormat.Hours;
		AutoUpdater.RemindLaterAt = 1;
		// If the user is logged in, then do auto update
		if(_hasLoggedIn) {
			try {
				label_modo_offline.Visible = false;

				AutoUpdater.Start("https://portal.example/update.xml");
			}
			catch(Exception ex) {
				Logger.Warn("Erro verificando a versão", ex);
			}
		}
		// Subscribed only here, so the early Close calls above skip the month-end checks in
		// Form1_FormClosing.
		FormClosing += Form1_FormClosing;
		if(!_hasLoggedIn) {
			label_modo_offline.Visible = true;
		}
		long lastSync = (long) Properties.Settings.Default["lastSync"];
		string dateString = "Data desconhecido";
		if(lastSync > 0) {
			DateTime orig = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			DateTime dt = orig.AddSeconds(lastSync);
			dt = dt.ToLocalTime();
			dateString = dt.ToShortDateString() + " " + dt.ToShortTimeString();
		}
		label_last_syncdown.Text = "Baixou acolhidos: " + dateString;

		// The overlay stays red until a scan matches.
		pictureBox1_overlay.Image = Properties.Resources.Red;
		EnableBiometrics(true);
		// The discharge menu works only when logged in.
		SetEnabledState(contextMenuListview, _hasLoggedIn);
		listViewAcolhidos.MouseClick += listViewAcolhidos_MouseClick;
		_afisScanner.OnProcessComplete += _afisScanner_OnProcessComplete;

		Logger.Info("Abriu a programa, offline=" + !_hasLoggedIn);
	}

	/// <summary>
	/// Marshals itself to the UI thread. Any match turns the overlay green and any miss turns it
	/// red. Only in Regular state does a match store a record (unless IsRecent) and tick the row,
	/// so in Multifinger only the picture and status change.
	/// </summary>
	private void _afisScanner_OnProcessComplete(object sender, EventArgs e) {
		if(InvokeRequired) {
			#pragma warning disable 612
			Invoke((MethodInvoker) delegate {
				_afisScanner_OnProcessComplete(sender, e);
			});
			#pragma warning restore 612
			return;
		}
		AfisScanEvent ievent = e as AfisScanEvent;
		pictureBox_fp.Image = ievent.Image;
		if(ievent.IsMatch) {
			pictureBox1_overlay.Image = Properties.Resources.Green;
			SetToolstrip(Strings.FingerprintRegistered);
		} else {
			SetToolstrip(Strings.FingerprintNotRecognized);
			pictureBox1_overlay.Image = Properties.Resources.Red;
		}
		if(_appState == AppState.Regular && ievent.IsMatch) {
			Person match = ievent.Person;
			// A resident already recognised in this run is shown and ticked, not stored again.
			if(!ievent.IsRecent) {
				Logger.Info($"Acolhido {match.Id} reconhecido f={ievent.Fitness}");
				Synchronizer.StoreData(match.Id, match.Fingerprints[0].Template, (int) ievent.Fitness);
			}
			MarkCheckbox(match.Id);
		}
	}

	private void MarkCheckbox(long id) {
		// Tag holds the id as an int, and the placeholder row has no Tag, so it never matches.
		// Setting ForeColor to black clears the salmon or red warning colour.
		foreach(ListViewItem result in listViewAcolhidos.Items.Cast<ListViewItem>().Where(item => (item.Tag as int?) == id)) {
			listViewAcolhidos.ItemCheck -= listView_ItemCheck;
			result.Checked = true;
			result.ForeColor = Color.Black;
			listViewAcolhidos.ItemCheck += listView_ItemCheck;
		}
		Logger.Debug($"Marcando a caixa de selecao do acolhido {id}");
	}

	private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
		// Warns when the status label still shows "Falta sincronizar" on the last day of the
		// month. Before the 15th, it instead warns if any waiting record was last written in an
		// earlier month or year. A file written in December of the previous year fails the month
		// test, but the year test catches it.
		DateTime today = DateTime.Today;
		DateTime monthEnd = new DateTime(today.Year, today.Month,
			DateTime.DaysInMonth(today.Year, today.Month));
		if(static_isSynchronized.Text.Contains("Falta sincronizar") && monthEnd.Day == today.Day) {
			MessageBox.Show("É essencial que os dados sejam sincronizados no final do mês!\n\nAinda falta sincronizar dados para a prestacão das contas!");
		} else if(today.Day < 15) {
			foreach(string file in SettingsReader.WaitingRecords) {
				DateTime time = new FileInfo(file).LastWriteTime;
				if(time.Month < today.Month || time.Year < today.Year) {
					MessageBox.Show("É essencial que os dados sejam sincronizados no final do mês!\n\nAinda falta sincronizar dados para a prestacão das contas!");
					// One warning, whichever folder holds the file.
					break;
				}
			}
		}

		// The confirmation applies only when logged in with data still pending; answering No
		// cancels the close.
		if(static_isSynchronized.Text.Contains("Falta sincronizar") && _hasLoggedIn)
			if(MessageBox.Show("Tem certeza que quer fechar antes de sinchronizar?", "Tem certeza?", MessageBoxButtons.YesNo) == DialogResult.No)
				e.Cancel = true;
		// The reader and the uploads stop only once closing is certain.
		if(e.Cancel)
			return;
		EnableBiometrics(false);
		for(var i = 0; i < _uploadBackgroundWorkers.Length; i++) {
			_uploadBackgroundWorkers[i]?.Dispose();
			_uploadBackgroundWorkers[i] = null;
		}
	}

	/// <summary>
	/// Rebuilds the list with the check guard detached. An empty database gives one untagged "-"
	/// placeholder row. Residents with zero fingerprints are left out and not recorded in added, so
	/// a later row with the same id and fingerprints can still appear. A lastRegistered value of 4
	/// colours the row DarkSalmon and 5 or more colours it red.
	/// </summary>
	private void PopulateAcolhidoListview() {
		listViewAcolhidos.Items.Clear();
		listViewAcolhidos.ItemCheck -= listView_ItemCheck;
		List<Database.NameId> names = Database.GetPacientNames();
		var added = new SortedSet<int>();
		if(names.Count == 0) {
			var item = new ListViewItem("-");
			item.SubItems.Add("Falta sincronizar..");
			listViewAcolhidos.Items.Add(item);
		} else {
			var lastRegistered = Database.GetLastRegistered();
			foreach(Database.NameId nameId in names) {
				if(!added.Contains((int)nameId.Id)) {
					var element = new ListViewItem($"{nameId.Id}");
					if(nameId.NumFingerprints > 0) {
						element.SubItems.Add(nameId.Name);
						element.Tag = (int) nameId.Id;
						element.Checked = false;
						if(lastRegistered.ContainsKey(nameId.Id)) {
							int diff = lastRegistered[nameId.Id];
							if(diff == 4)
								element.ForeColor = Color.DarkSalmon;
							else if(diff >= 5)
								element.ForeColor = Color.Red;
						}
						listViewAcolhidos.Items.Add(element);
						added.Add((int) nameId.Id);
					}
				}
			}
		}
		listViewAcolhidos.ItemCheck += listView_ItemCheck;
	}

	private void listView_ItemCheck(object sender, ItemCheckEventArgs e) {
		// Freezes every checkbox against user clicks; code changes checks only with this handler
		// detached.
		e.NewValue = e.CurrentValue;
	}

	/// <summary>
	/// Shows the login dialog modally and always disposes it. Anything but OK sets an error status
	/// and returns false, leaving _hasLoggedIn unchanged. On OK, the hostname and username are
	/// written and then saved together.
	/// </summary>
	public bool PerformLogin(string username) {
		_login = new Login(username) {StartPosition = FormStartPosition.CenterScreen};
		try {
			var login = _login.ShowDialog();

			if(login != DialogResult.OK) {
				SetToolstrip(Strings.LoginErrorUserPass);
				return false;
			}

			Properties.Settings.Default["hostname"] = SettingsReader.Hostname;
		}
		finally {
			_login.Dispose();
			_login = null;
		}
		_hasLoggedIn = true;
		SetToolstrip(Strings.LoginSuccess);
		//Guarda nos configuracoes
		Properties.Settings.Default["username"] = SettingsReader.Username;
		Properties.Settings.Default.Save();
		return true;
	}

	/// <summary>
	/// Runs on a worker thread. Argument true means SyncUp, then SyncTimechanges, reporting 0 or 1
	/// and then 100. False means SyncDown and, only if that succeeds, SyncDownThreshold, reporting
	/// 2 or 3 and then 99. Errors from SyncTimechanges and SyncDownThreshold are not reported.
	/// </summary>
	private static void bw_atualizar(object sender, DoWorkEventArgs e) {
		var worker = sender as BackgroundWorker;
		bool doFullUpdate = e.Argument as bool? ?? false;
		var error = "";
		if(Thread.CurrentThread.Name == null)
			Thread.CurrentThread.Name = "SyncDown";
		if(doFullUpdate) {
			if(Synchronizer.SyncUp(out error))
				worker.ReportProgress(0, "Sync 50%");
			else
				worker.ReportProgress(1, $"Sync incomplete ({error})");
			error = "";
			Synchronizer.SyncTimechanges(out error);
			worker.ReportProgress(100, "");
		} else {
			if(Synchronizer.SyncDown(out error)) {
				Synchronizer.SyncDownThreshold(out error);
				worker.ReportProgress(2, "Sync 100%");
			}
			else {
				worker.ReportProgress(3, $"Could not update ({error})");
			}
			worker.ReportProgress(99, "");
		}
	}

	/// <summary>
	/// Runs on the UI thread. Codes below 80 carry status text, 100 frees slot 0, and 99 frees slot
	/// 1 and reloads the list. Code 2 also refreshes the last-download label.
	/// </summary>
	private void bw_atualizar_cb(object sender, ProgressChangedEventArgs e) {
		if(e.ProgressPercentage < 80) {
			SetToolstrip(e.UserState as string);
		} else if(e.ProgressPercentage == 100) {
			// A worker that a later sync replaced leaves the slot to its successor.
			if(_bwSynchronize[0] == sender)
				_bwSynchronize[0] = null;
		} else if(e.ProgressPercentage == 99) {
			if(_bwSynchronize[1] == sender)
				_bwSynchronize[1] = null;
			PopulateAcolhidoListview();
		}
		if(e.ProgressPercentage == 2) {
			var lastSync = (long) Properties.Settings.Default["lastSync"];
			string dateString = "Data desconhecido";
			if(lastSync > 0) {
				var orig = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				DateTime dt = orig.AddSeconds(lastSync);
				dt = dt.ToLocalTime();
				dateString = dt.ToShortDateString() + " " + dt.ToShortTimeString();
			}
			label_last_syncdown.Text = "Baixou acolhidos: " + dateString;
		}
	}

	private void sinchronizarToolStripMenuItem_Click(object sender, EventArgs e) {
		// With Timestamp at 1000, the next sync is allowed from 1030. The cooldown is set even
		// when offline, so the offline message is throttled too.
		if(FingerprintTimestamp.Timestamp >= _manualSyncCooldown) {
			_manualSyncCooldown = FingerprintTimestamp.Timestamp + 30L;
			if(_hasLoggedIn) {
				// CancelAsync only raises a flag that bw_atualizar never reads, so older workers
				// run to the end. The sender checks in bw_atualizar_cb keep them from clearing the
				// new slots.
				foreach(BackgroundWorker backgroundWorker in _bwSynchronize)
					backgroundWorker?.CancelAsync();

				for(var i = 0; i < _bwSynchronize.Length; i++) {
					var bw = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
					bw.DoWork += bw_atualizar;
					bw.ProgressChanged += bw_atualizar_cb;
					// i == 0 passes true, so slot 0 does the full update and slot 1 the sync down.
					bw.RunWorkerAsync(i == 0);
					_bwSynchronize[i] = bw;
				}
			}
			else {
				MessageBox.Show("O aplicativo esta no modo offline.\nAcesso ao internet esta desativado.\n\nFavor entre usando o botão de Login.",
					"Modo offline");
			}
		}
		else {
			Logger.Info("Sincronizacão abortada, já sincronizou nos ultimos 30 segundos.");
		}
	}

	private void limparToolStripMenuItem_Click(object sender, EventArgs e) {
		var res = MessageBox.Show("Isso vai resetar o aplicativo? Vai ter que sincronizar o aplicativo depois.\n" +
		                          "Esta com certeza que quer continuar?", "Aviso", MessageBoxButtons.OKCancel,
			MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
		if(res == DialogResult.OK) {
			// Resets every setting (username and lastSync included), deletes the database file by
			// a path relative to the working directory, and closes.
			Properties.Settings.Default.Reset();
			File.Delete("acolhe10.sdf");
			Close();
		}
	}
	
	private void siteDoAcohleToolStripMenuItem_Click(object sender, EventArgs e)
	{
		Process.Start("http://portal.example/site");
	}

	private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
		// Offers only unchecked rows that have an id, so the placeholder and already-recognised
		// residents are skipped. The chosen resident needs at least 10 stored fingerprints; if the
		// id appears more than once, the last entry wins. The recogniser window opens without
		// blocking, and the Multifinger state routes scans to it.
		List<FingerprintTemplate> uncheckedRows = new List<FingerprintTemplate>();
		foreach(ListViewItem lvi in listViewAcolhidos.Items) {
			var id = (int?)lvi.Tag;
			if(id != null && !lvi.Checked) {
				var item = new FingerprintTemplate { Id = id.Value };
				uncheckedRows.Add(item);
			}
		}
		MultiFingerPickPacient mfp = new MultiFingerPickPacient();
		mfp.SetData(uncheckedRows, Database.GetPacientNames());
		if(mfp.ShowDialog() == DialogResult.OK) {
			int target = -1;
			for(int j = 0; j < Synchronizer.MinuteaData.Count; j++) {
				if(Synchronizer.MinuteaData[j].Id == mfp.Id && Synchronizer.MinuteaData[j].Fingerprints.Count >= 10) {
					target = j;
				}
			}
			if(target != -1) {
				_mfr = new MultiFingerRecognition(Synchronizer.MinuteaData[target], (int) Properties.Settings.Default["threshold"]);
				_mfr.Show();
				_appState = AppState.Multifinger;
			} else {
				MessageBox.Show("Não consegiu achar biometria suficiente do acolhido.\nPode ser que o acolhido não tem 10 digitais cadastrado no sistema.",
					"Erro");
			}
		}
		mfp.Dispose();
	}

	private void label_modo_offline_Click(object sender, EventArgs e) {
	}

	/// <summary>
	/// The menu opens only when the right-click lands inside the focused row and that row has a
	/// Tag, so the placeholder never gets one.
	/// </summary>
	private void listViewAcolhidos_MouseClick(object sender, MouseEventArgs e) {
		if(e.Button == MouseButtons.Right) {
			var focusedItem = listViewAcolhidos.FocusedItem;
			if(focusedItem != null && focusedItem.Bounds.Contains(e.Location)) {
				if(focusedItem != null && focusedItem.Tag != null)
					contextMenuListview.Show(Cursor.Position);
			}
		}
	}

	/// <summary>
	/// The four context menu items pass fixed type codes to DesligamentoForm. On OK the row is
	/// removed from this list only; it returns on the next PopulateAcolhidoListview if the database
	/// still lists it.
	/// </summary>
	private void DoDesligamentoAcolhido(int type) {
		var item = listViewAcolhidos.FocusedItem;
		if(item != null && item.Tag != null) {
			DesligamentoForm popup = new DesligamentoForm(type, (int) item.Tag);
			if(popup.ShowDialog() == DialogResult.OK)
				listViewAcolhidos.Items.Remove(item);
			popup.Dispose();
		}
	}

	private void desligarAcolhidoToolStripMenuItem_Click(object sender, EventArgs e) {
		DoDesligamentoAcolhido(9);
	}

	private void desistenciaMenuItem_Click(object sender, EventArgs e) {
		DoDesligamentoAcolhido(8);
	}

	private void evasaoMenuItem_Click(object sender, EventArgs e) {
		DoDesligamentoAcolhido(10);
	}

	private void conclusaoMenuItem_Click(object sender, EventArgs e) {
		DoDesligamentoAcolhido(7);
	}

	private void toolStripMenuItemEnviarLog_Click(object sender, EventArgs e) {
		// Uploading the log needs a login, like manual sync.
		if(_hasLoggedIn) 
			Synchronizer.SyncUp_Logfile();
		else
			MessageBox.Show("O aplicativo esta no modo offline.\nAcesso ao internet esta desativado.\n\nFavor entre usando o botão de Login.",
				"Modo offline");
	}

	/// <summary>
	/// Lends the reader worker to TecnicoController for the técnicos flow. If the reader was on,
	/// the scan handler is detached for the flow and reattached in finally. If none existed, the
	/// worker created here stays in the field with no scan handler, and EnableBiometrics(true) will
	/// not add one because the field is not null.
	/// </summary>
	private void tecnicosToolStripMenuItem_Click(object sender, EventArgs e) {
		var wasOn = false;
		try {
			if(_biometricBackgroundWorker == null) {
				_biometricBackgroundWorker = new BiometricBackgroundWorker(200);
			} else {
				Logger.Debug("Desativando o leitor biometrico para colhimento de biometria dos acolhidos");
				_biometricBackgroundWorker.OnScanComplete -= OnFingerprintRead;
				wasOn = true;
			}
			new TecnicoController(_biometricBackgroundWorker).StartTecnicoFlow();
		} finally {
			if(wasOn) {
				Logger.Debug("Reativando o leitor biometrico para colhimento de biometria dos acolhidos");
				_biometricBackgroundWorker.OnScanComplete += OnFingerprintRead;
			}
		}
	}
}
}
