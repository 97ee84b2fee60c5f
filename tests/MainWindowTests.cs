/*
 * Runs Form1 end to end on the UI thread through the TestEnvironment helpers. Dialogs and message
 * boxes are answered by Func<Form, bool> handlers that return true for the form they handled.
 * Private fields and event handlers are reached by name, and each check waits with PumpUntil for
 * the state the background workers produce. Each test opens Form1 through Open, which deletes the
 * database file first, and closes it through Close in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Acolhe_bioregistration.UI;
using Xunit;

namespace Acolhe_bioregistration.Tests {
/// <summary>
/// The jobs of the main window, run as a user runs them: Form1 shown, its login answered, the
/// reader stand-in fed with finger images and the stub server behind it.
/// </summary>
public class MainWindowTests : TestEnvironment {
	private static Form1 Open(bool login) {
		// Deleting acolhe10.sdf gives every test a fresh database file.
		File.Delete("acolhe10.sdf");
		var form = new Form1();
		var messages = new List<string>();
		// The Login dialog that appears while the form is shown is answered by LogIn or Cancel.
		// Every message box is answered OK and its text collected, so the assert below fails on
		// any of them.
		using(Answer(f => f is Login && (login ? LogIn(f) : Cancel(f)), MessageBoxAnswer(DialogResult.OK, messages)))
			form.Show();
		// The start-up checks (database, build date, update) pass without a word.
		Assert.Empty(messages);
		if(login)
			PumpUntil(() => Field<BackgroundWorker[]>(form, "_bwSynchronize")[1] == null);
		return form;
	}

	private static bool LogIn(Form login) {
		Field<TextBox>(login, "textBox_user").Text = Tecnico;
		Field<TextBox>(login, "textBox_password").Text = Senha;
		// The OK handler is called by name, as a click would call it. Returning true marks the
		// dialog as answered.
		Call(login, "button_ok_Click", null, EventArgs.Empty);
		return true;
	}

	private static bool Cancel(Form login) {
		// Setting DialogResult on a modal form closes it with that result.
		login.DialogResult = DialogResult.Cancel;
		return true;
	}

	private static void Close(Form1 form) {
		// Any question while closing is answered Yes. Dispose follows, so the form is freed either
		// way.
		using(Answer(MessageBoxAnswer(DialogResult.Yes)))
			form.Close();
		form.Dispose();
	}

	private static List<ListViewItem> Rows(Form1 form) {
		return Field<ListView>(form, "listViewAcolhidos").Items.Cast<ListViewItem>().ToList();
	}

	private static string Status(Form1 form) {
		return Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text;
	}

	[Fact]
	public void CancelledLoginOpensOfflineWithThePlaceholderRow_AndTheMenusWork() {
		OnUiThread(() => {
			Form1 form = Open(false);
			try {
				// Without a login nothing has been synced, so the list holds a single placeholder
				// row.
				Assert.Equal("Falta sincronizar..", Rows(form).Single().SubItems[1].Text);
				Assert.True(Field<Label>(form, "label_modo_offline").Visible);
				Assert.Equal(Strings.LoginErrorUserPass, Status(form));
				Assert.False(Field<ContextMenuStrip>(form, "contextMenuListview").Enabled);

				var texts = new List<string>();
				using(Answer(MessageBoxAnswer(DialogResult.OK, texts))) {
					// Both items show a message box. The texts are collected in call order, which
					// the indexes below rely on.
					Call(form, "sinchronizarToolStripMenuItem_Click", null, EventArgs.Empty);
					Call(form, "sobreToolStripMenuItem_Click", null, EventArgs.Empty);
				}
				Assert.StartsWith("O aplicativo esta no modo offline.", texts[0]);
				Assert.Contains("Acolhidos: 0", texts[1]);

				// As start.sh does: Mono runs the site's address as a path, where the browser stand-in is.
				Directory.CreateDirectory("http:/portal.example");
				Run("ln", "-sf", Path.GetFullPath(Path.Combine(Stubs, "browser/open")), "http:/portal.example/site");
				Call(form, "siteDoAcohleToolStripMenuItem_Click", null, EventArgs.Empty);
				// The logged line must be the full address, with its double slash, that the menu
				// item opened.
				PumpUntil(() => File.Exists("browser.log") && File.ReadAllText("browser.log") == "http://portal.example/site\n");
			} finally {
				Close(form);
			}
		});
	}

	[Fact]
	public void LoginBringsTheResidents_AndTheirFingersAreRegistered() {
		OnUiThread(() => {
			int maria = NewId(), joao = NewId(), ana = NewId();
			Enrol(maria, "Maria", 40, 11);
			Enrol(joao, "Joao", 40, 12);
			Form1 form = Open(true);
			try {
				Assert.False(Field<Label>(form, "label_modo_offline").Visible);
				Assert.Contains(Rows(form), r => r.Text == $"{maria}" && r.SubItems[1].Text == "Maria");
				Assert.Contains(Rows(form), r => r.Text == $"{joao}");
				Assert.Contains(DateTime.Now.ToShortDateString(), Field<Label>(form, "label_last_syncdown").Text);

				// Finger 11 was enrolled for Maria: her row is ticked, and the server then
				// receives her record.
				Put(Finger(11));
				PumpUntil(() => Rows(form).Single(r => r.Text == $"{maria}").Checked);
				Assert.Equal(Strings.FingerprintRegistered, Status(form));
				PumpUntil(() => Received("acolhidos").Any(r => (int) r["id"] == maria));

				// Finger 13 was enrolled for no one, so nobody is recognised and João stays
				// unticked.
				Put(Finger(13));
				PumpUntil(() => Status(form) == Strings.FingerprintNotRecognized);
				Assert.False(Rows(form).Single(r => r.Text == $"{joao}").Checked);

				// A resident that a sync brings is recognised without a restart.
				Enrol(ana, "Ana", 40, 14);
				SetField(form, "_manualSyncCooldown", 0L);
				Call(form, "sinchronizarToolStripMenuItem_Click", null, EventArgs.Empty);
				PumpUntil(() => Rows(form).Any(r => r.Text == $"{ana}"));
				// Maria again: ticked again in the rebuilt list, and her record is not sent twice.
				Put(Finger(11));
				PumpUntil(() => Rows(form).Single(r => r.Text == $"{maria}").Checked);
				Assert.Equal(Strings.FingerprintRegistered, Status(form));
				Put(Finger(14));
				PumpUntil(() => Rows(form).Single(r => r.Text == $"{ana}").Checked);
				PumpUntil(() => Received("acolhidos").Any(r => (int) r["id"] == ana));
				// Single shows that Maria's second scan produced no second upload.
				Assert.Single(Received("acolhidos"), r => (int) r["id"] == maria);
			} finally {
				Close(form);
			}
		});
	}

	[Fact]
	public void ClosingWithRecordsWaitingAsks_AndNoKeepsTheReaderOn() {
		OnUiThread(() => {
			int lia = NewId();
			Enrol(lia, "Lia", 40, 15);
			Form1 form = Open(true);
			string record = Path.Combine(SettingsReader.DataDirectory, "aguardando");
			// A one-byte file in DataDirectory counts as a waiting record, because WaitingRecords
			// lists every file there.
			File.WriteAllBytes(record, new byte[1]);
			try {
				PumpUntil(() => Field<Label>(form, "static_isSynchronized").Text.Contains("Falta sincronizar"));
				var texts = new List<string>();
				using(Answer(MessageBoxAnswer(DialogResult.No, texts)))
					form.Close();
				Assert.Contains("Tem certeza que quer fechar antes de sinchronizar?", texts);
				// Answering No cancels the closing, so the form stays open and still reacts to the
				// reader.
				Assert.False(form.IsDisposed);
				Put(Finger(15));
				PumpUntil(() => Rows(form).Single(r => r.Text == $"{lia}").Checked);

				// Before the 15th closing looks through the record folders; one that is gone is passed over.
				Directory.Delete(SettingsReader.DataDirectory, true);
				using(Answer(MessageBoxAnswer(DialogResult.No)))
					Call(form, "Form1_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));
			} finally {
				// The folder and the record are restored or removed, so later tests find the usual
				// layout.
				Directory.CreateDirectory(SettingsReader.DataDirectory);
				File.Delete(record);
				Close(form);
			}
		});
	}

	[Fact]
	public void ResetarDeletesTheDatabaseAndTheSettings() {
		OnUiThread(() => {
			Form1 form = Open(false);
			Properties.Settings.Default["username"] = "1234";
			using(Answer(MessageBoxAnswer(DialogResult.OK)))
				Call(form, "limparToolStripMenuItem_Click", null, EventArgs.Empty);
			Assert.True(form.IsDisposed);
			Assert.False(File.Exists("acolhe10.sdf"));
			Assert.Equal("", Properties.Settings.Default["username"]);
		});
	}

	[Fact]
	public void SeveralFingersRecogniseAResidentTheReaderMisses() {
		OnUiThread(() => {
			int rita = NewId(), pedro = NewId();
			Enrol(rita, "Rita", 40, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30);
			Enrol(pedro, "Pedro", 40, 31);
			// There are three partial images, so each one fills a third of the progress bar: 33
			// after the first.
			string[] partial = {Partial(21, 38), Partial(22, 38), Partial(23, 38)};
			Form1 form = Open(true);
			try {
				var texts = new List<string>();
				using(Answer(Pick(pedro), MessageBoxAnswer(DialogResult.OK, texts)))
					Call(form, "linkLabel1_LinkClicked", null, null);
				// Pedro has a single enrolled finger, and choosing him ends at this error message
				// alone.
				Assert.StartsWith("Não consegiu achar biometria suficiente", texts.Single());

				using(Answer(Pick(rita), MessageBoxAnswer(DialogResult.OK, texts))) {
					Call(form, "linkLabel1_LinkClicked", null, null);
					var window = Field<MultiFingerRecognition>(form, "_mfr");
					Put(partial[0]);
					PumpUntil(() => Field<ProgressBar>(window, "progressBar_3").Value == 33);
					Assert.False(Rows(form).Single(r => r.Text == $"{rita}").Checked);
					foreach(string pgm in partial.Skip(1)) {
						// The next image is put only once Reader no longer exists, so no image
						// replaces one that hasn't been taken yet.
						PumpUntil(() => !File.Exists(Reader));
						Put(pgm);
					}
					PumpUntil(() => Rows(form).Single(r => r.Text == $"{rita}").Checked);
				}
				Assert.Equal("Reconhecido!", texts.Last());
				// The record that reaches the server must carry a fitness of at least 38.
				PumpUntil(() => Received("acolhidos").Any(r => (int) r["id"] == rita && (int) r["fitness"] >= 38));
			} finally {
				Close(form);
			}
		});
	}

	private static Func<Form, bool> Pick(int id) {
		return form => {
			if(!(form is MultiFingerPickPacient))
				return false;
			var list = Field<ListBox>(form, "listBox_acolhidos");
			// This selects the entry that begins with the id and " - ". FindIndex gives -1 when
			// none does, and that index clears the ListBox selection.
			list.SelectedIndex = list.Items.Cast<string>().ToList().FindIndex(item => item.StartsWith($"{id} - "));
			Call(form, "button_ok_Click", null, EventArgs.Empty);
			return true;
		};
	}

	[Fact]
	public void DesligarSendsTheJustification_AndTheResidentLeaves() {
		OnUiThread(() => {
			int bia = NewId();
			Enrol(bia, "Bia", 40, 51);
			Form1 form = Open(true);
			try {
				Field<ListView>(form, "listViewAcolhidos").FocusedItem = Rows(form).Single(r => r.Text == $"{bia}");
				using(Answer(Justify("Mudou de cidade")))
					Call(form, "desistenciaMenuItem_Click", null, EventArgs.Empty);
				Assert.DoesNotContain(Rows(form), r => r.Text == $"{bia}");
				Assert.Contains(Received("desligamentos"), d => (int) d["id"] == bia && (string) d["descricao"] == "Mudou de cidade" && (int) d["tipoDespacho"] == 8);
				// A sync done afterwards must not bring her back into the database.
				Assert.True(Sync.Synchronizer.SyncDown(out _));
				Assert.DoesNotContain(Database.GetPacientNames(), n => n.Id == bia);

				// The server refuses a second one: its message is shown and the dialog stays open.
				var texts = new List<string>();
				// A second dialog is opened directly for the same resident.
				var popup = new DesligamentoForm(9, bia);
				Func<Form, bool> error = MessageBoxAnswer(DialogResult.OK, texts);
				// The server's refusal arrives as a message box. Once it is answered, Cancel
				// closes the dialog that is still visible, so ShowDialog returns Cancel.
				using(Answer(Justify("De novo"), f => error(f) && popup.Visible && Cancel(popup)))
					Assert.Equal(DialogResult.Cancel, popup.ShowDialog());
				Assert.Contains("404", texts.Single());
			} finally {
				Close(form);
			}
		});
	}

	private static Func<Form, bool> Justify(string text) {
		return form => {
			if(!(form is DesligamentoForm))
				return false;
			Field<TextBox>(form, "textBox_justificativa").Text = text;
			// After this tick: the click may open a message box, which the next ticks answer.
			form.BeginInvoke((MethodInvoker) (() => Call(form, "button_ok_Click", null, EventArgs.Empty)));
			return true;
		};
	}

	[Fact]
	public void TecnicoRecordsTheArrival_AndTheScanCountsForNoResident() {
		OnUiThread(() => {
			int lucas = NewId();
			Enrol(lucas, "Lucas", 40, 41);
			Form1 form = Open(true);
			try {
				var texts = new List<string>();
				using(Answer(ChooseAndScan("Chegando", Finger(41)), MessageBoxAnswer(DialogResult.OK, texts)))
					Call(form, "tecnicosToolStripMenuItem_Click", null, EventArgs.Empty);
				Assert.StartsWith("Horário registrado: Chegando", texts.Single());
				PumpUntil(() => Received("tecnicos").Any(t => (string) t["codigo"] == Tecnico && (string) t["estado"] == "Chegando"));
				// The técnico's scan went to the dialog only, so Lucas's row stays unticked until
				// his finger is put again after the dialog has closed.
				Assert.False(Rows(form).Single(r => r.Text == $"{lucas}").Checked);

				Put(Finger(41));
				PumpUntil(() => Rows(form).Single(r => r.Text == $"{lucas}").Checked);
			} finally {
				Close(form);
			}
		});
	}

	[Fact]
	public void TecnicoRecordMadeOffline_IsSentAfterTheNextLogin() {
		OnUiThread(() => {
			Form1 form = Open(false);
			try {
				using(Answer(ChooseAndScan("Saindo", Finger(42)), MessageBoxAnswer(DialogResult.OK)))
					Call(form, "tecnicosToolStripMenuItem_Click", null, EventArgs.Empty);
			} finally {
				Close(form);
			}
			// The next run starts with an empty queue; only the file is left.
			Sync.Synchronizer.UploadQueueTecnicos.Clear();
			string folder = UI.Tecnico.TecnicoController.Folder;
			// The encrypted record is still in TecnicoController.Folder.
			Assert.NotEmpty(Directory.EnumerateFiles(folder));
			form = Open(true);
			try {
				PumpUntil(() => Received("tecnicos").Any(t => (string) t["estado"] == "Saindo"));
				// The folder is empty only once the upload was accepted and the file deleted.
				PumpUntil(() => !Directory.EnumerateFiles(folder).Any());
			} finally {
				Close(form);
			}
		});
	}

	private static Func<Form, bool> ChooseAndScan(string state, string pgm) {
		return form => {
			// This handler acts only on the dialog that has a radio button with this text.
			RadioButton choice = form.Controls.OfType<RadioButton>().SingleOrDefault(r => r.Text == state);
			if(choice == null)
				return false;
			// The state is checked before Put, so Register finds it when the scan arrives.
			choice.Checked = true;
			Put(pgm);
			return true;
		};
	}
}
}
