/*
 * Tests login, the download of residents and thresholds, and the uploads of records, clock changes
 * and the log file. It checks the server's own data file through Received. The constructor starts
 * from a fresh database, an empty upload queue and empty data and settings directories, and then
 * logs in, so file counts only see what the test itself stored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Acolhe_bioregistration.Sync;
using Xunit;

namespace Acolhe_bioregistration.Tests {
/// <summary>
/// Login and synchronisation with the stub server: what the main window's menu and workers call.
/// </summary>
public class SyncTests : TestEnvironment {
	public SyncTests() {
		File.Delete("acolhe10.sdf");
		Database.Initialize();
		Synchronizer.UploadQueueAcolhidos.Clear();
		// Only the files directly in both directories are deleted, not subfolders.
		foreach(string file in new[] {SettingsReader.DataDirectory, SettingsReader.Directory}.SelectMany(Directory.EnumerateFiles))
			File.Delete(file);
		Assert.True(Login.VerifyLogin(Tecnico, Hash));
	}

	/// <summary>
	/// The path of the one waiting record. Single throws when there are none or several, so callers
	/// must have stored exactly one.
	/// </summary>
	private static string Waiting() {
		return Directory.EnumerateFiles(SettingsReader.DataDirectory).Single();
	}

	[Fact]
	public void LoginChecksThePassword_AndKeepsTheHashForLaterLogins() {
		OnUiThread(() => {
			Assert.Equal(Tecnico, SettingsReader.Username);
			// The settings keep the hash, never Senha itself, and a changed hash is refused.
			Assert.Equal(Hash, Properties.Settings.Default["password"]);
			Assert.False(Login.VerifyLogin(Tecnico, Hash + "0"));
		});
	}

	[Fact]
	public void SyncDownBringsResidentsAndThresholds_AndDropsTheOnesTheServerLetGo() {
		OnUiThread(() => {
			int rui = NewId();
			// Rui has his own threshold of 47 and two fingers.
			Enrol(rui, "Rui", 47, 71, 72);
			Assert.True(Synchronizer.SyncDown(out _));
			Assert.True(Synchronizer.SyncDownThreshold(out _));
			Assert.Contains(Database.GetPacientNames(), n => n.Id == rui && n.Name == "Rui" && n.NumFingerprints == 2);
			Assert.Equal(47, Database.GetThreshold(rui));
			// The global threshold setting must be 40, separate from Rui's 47.
			Assert.Equal(40, Properties.Settings.Default["threshold"]);
			Assert.Equal(2, Synchronizer.MinuteaData.Single(p => p.Id == rui).Fingerprints.Count);

			// After Rui is let go, the next SyncDown must remove him both from the database and
			// from MinuteaData.
			Assert.True(Synchronizer.DesligarPacient(rui, 7, "Concluiu", out string error), error);
			Assert.True(Synchronizer.SyncDown(out _));
			Assert.DoesNotContain(Database.GetPacientNames(), n => n.Id == rui);
			Assert.DoesNotContain(Synchronizer.MinuteaData, p => p.Id == rui);
		});
	}

	[Fact]
	public void SyncDownWithoutASession_SendsTheCodeAsTyped_AndFailsOnAnAnswerThatIsNoList() {
		OnUiThread(() => {
			int bia = NewId();
			Enrol(bia, "Bia", 40, 74);
			// Creates a técnico whose code has a non-ASCII letter and a plus sign.
			Server("tecnico", "joão+1", Senha);
			Assert.True(Login.VerifyLogin("joão+1", Hash));
			// Expiring every cookie makes SyncDown run without a session, and it must still
			// succeed with this code.
			foreach(Cookie cookie in SettingsReader.CookieContainer.GetCookies(new Uri(SettingsReader.Hostname)))
				cookie.Expired = true;
			Assert.True(Synchronizer.SyncDown(out _));
			Assert.Contains(Database.GetPacientNames(), n => n.Id == bia);

			// A local listener on port 1299 answers the next request with a body that is not a
			// JSON list. BeginGetContext serves only that one request.
			using(var listener = new HttpListener()) {
				listener.Prefixes.Add("http://127.0.0.1:1299/");
				listener.Start();
				listener.BeginGetContext(result => {
					HttpListenerContext context = listener.EndGetContext(result);
					byte[] body = Encoding.UTF8.GetBytes("REST:status:erro");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}, null);
				Properties.Settings.Default["hostname"] = "http://127.0.0.1:1299/";
				Properties.Settings.Default["lastSync"] = 1234L;
				// A failed SyncDown must return an error text and leave lastSync at 1234.
				Assert.False(Synchronizer.SyncDown(out string error));
				Assert.NotEmpty(error);
				Assert.Equal(1234L, Properties.Settings.Default["lastSync"]);
			}
		});
	}

	[Fact]
	public void StoredRecordsGoEncrypted_AndTheFileGoesWhenTheServerSaysSo() {
		OnUiThread(() => {
			int eva = NewId();
			Enrol(eva, "Eva", 40, 73);
			Assert.True(Synchronizer.SyncDown(out _));
			// Longer than one RSA block.
			byte[] template = Enumerable.Range(0, 3000).Select(i => (byte) i).ToArray();
			Synchronizer.StoreData(eva, template, 77);
			// Storing the record sets Eva's last-registered value to 0.
			Assert.Equal(0, Database.GetLastRegistered()[eva]);

			Assert.True(Synchronizer.SyncUp(out _));
			// SyncUp deletes the record file once it is sent.
			Assert.Empty(Directory.EnumerateFiles(SettingsReader.DataDirectory));
			var record = Received("acolhidos").Single(r => (int) r["id"] == eva);
			Assert.Equal(77, (int) record["fitness"]);
			// The timestamp must fall within the 60 seconds before FingerprintTimestamp.Timestamp.
			Assert.InRange((long) record["timestamp"], FingerprintTimestamp.Timestamp - 60, FingerprintTimestamp.Timestamp);
			// The server's copy must decode to exactly the bytes that were stored.
			Assert.Equal(template, Convert.FromBase64String((string) record["minutea"]));
		});
	}

	[Fact]
	public void ALostSessionLogsInAgain_AndTheNextTrySucceeds() {
		OnUiThread(() => {
			int[] ids = {NewId(), NewId()};
			foreach(int id in ids)
				Synchronizer.StoreData(id, new byte[10], 50);
			foreach(Cookie cookie in SettingsReader.CookieContainer.GetCookies(new Uri(SettingsReader.Hostname)))
				cookie.Expired = true;

			// With the session lost, the first SyncUp still reports success but leaves one of the
			// two records waiting. The second call sends it.
			Assert.True(Synchronizer.SyncUp(out _));
			Assert.Single(Directory.EnumerateFiles(SettingsReader.DataDirectory));
			Assert.True(Synchronizer.SyncUp(out _));
			Assert.Empty(Directory.EnumerateFiles(SettingsReader.DataDirectory));
			Assert.All(ids, id => Assert.Contains(Received("acolhidos"), r => (int) r["id"] == id));
		});
	}

	[Fact]
	public void UploadWorkerSendsQueuedRecords_PastOneThatSyncUpAlreadySent() {
		OnUiThread(() => {
			int id = NewId();
			NetMonitor.Initialize();
			// A path that was never written is queued ahead of the real record, and the worker
			// must get past it.
			Synchronizer.UploadQueueAcolhidos.Enqueue(Path.Combine(SettingsReader.DataDirectory, "enviado"));
			Synchronizer.StoreData(id, new byte[10], 60);
			string record = Waiting();
			using(new UploadWorker(SettingsReader.UrlSyncup, Synchronizer.UploadQueueAcolhidos))
				PumpUntil(() => !File.Exists(record));
			Assert.Contains(Received("acolhidos"), r => (int) r["id"] == id && (string) r["live"] == "True");
		});
	}

	[Fact]
	public void ClockChangesOverFiveMinutesAreReported() {
		OnUiThread(() => {
			const string source = "Microsoft-Windows-Security-Auditing";
			if(!EventLog.SourceExists(source))
				EventLog.CreateEventSource(source, "Security");
			// Maria moves the clock two hours forward and then three minutes, and LOCAL SERVICE
			// moves it back one hour.
			var changes = new List<(string Account, DateTime Old, DateTime New)> {
				("maria", new DateTime(2026, 3, 1, 10, 0, 0), new DateTime(2026, 3, 1, 12, 0, 0)),
				("maria", new DateTime(2026, 3, 1, 12, 0, 0), new DateTime(2026, 3, 1, 12, 3, 0)),
				("LOCAL SERVICE", new DateTime(2026, 3, 1, 9, 0, 0), new DateTime(2026, 3, 1, 8, 0, 0))
			};
			// 4616 is the Windows security event for a change of the system time.
			foreach(var change in changes)
				EventLog.WriteEvent(source, new EventInstance(4616, 0), "S-1-5-21", change.Account, "ACOLHE", "0x3e7", change.Old.ToString(), change.New.ToString());

			Assert.True(Synchronizer.SyncTimechanges(out string error), error);
			// Only Maria's two-hour change may be sent. The three-minute change is under five
			// minutes, and the LOCAL SERVICE change is left out as well.
			Assert.Equal(new[] {changes[0].Old + "," + changes[0].New}, Received("mudancas").Last().ToObject<string[]>());
		});
	}

	[Fact]
	public void EnviarLogSendsLogTxt() {
		OnUiThread(() => {
			// A new GUID keeps the check from matching a log line sent by an earlier run.
			string line = "linha " + Guid.NewGuid();
			File.WriteAllText(Path.Combine(SettingsReader.LogDirectory, "log.txt"), line);
			Assert.True(Synchronizer.SyncUp_Logfile());
			Assert.Contains(Received("logs"), l => ((string) l).Contains(line));
		});
	}

	[Fact]
	public void StatusLabelTellsWhileRecordsWait() {
		OnUiThread(() => {
			using(var form = new Form()) {
				var label = new Label();
				form.Controls.Add(label);
				form.Show();
				// The worker is never kept in a variable. It updates the label on its own, first
				// to the all-synced text and then, once a record waits, to the pending text.
				new IsSynchronizedBackroundWorker(label);
				PumpUntil(() => label.Text == "Todos os registros foram sincronizados.");
				Synchronizer.StoreData(NewId(), new byte[10], 50);
				PumpUntil(() => label.Text.Contains("Falta sincronizar"));
			}
		});
	}

	[Fact]
	public void ADatabaseFromAnotherComputerIsDeleted() {
		OnUiThread(() => {
			File.Delete("acolhe10.sdf");
			// A database created with another password must be refused when loaded.
			using(var engine = new SqlCeEngine("Data Source=acolhe10.sdf;Password=outro computador"))
				engine.CreateDatabase();
			Properties.Settings.Default["lastSync"] = 1234L;
			var texts = new List<string>();
			// LoadMinutea must return null after a message box about the wrong password. It must
			// also delete the file and reset lastSync to 0.
			using(Answer(MessageBoxAnswer(DialogResult.OK, texts)))
				Assert.Null(Synchronizer.LoadMinutea());
			Assert.StartsWith("A senha do banco de dados esta errado.", texts.Single());
			Assert.False(File.Exists("acolhe10.sdf"));
			Assert.Equal(0L, Properties.Settings.Default["lastSync"]);
		});
	}
}
}
