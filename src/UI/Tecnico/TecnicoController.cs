/*
 * Builds a small modal dialog in code and subscribes OnScanComplete to the shared
 * BiometricBackgroundWorker only while that dialog is open. OnScanComplete moves each scan onto
 * the dialog's thread through Form.Invoke. Register then reads the radio buttons and extracts a
 * template with the static AfisEngine, and Store serialises, encrypts, writes and queues the
 * record. One successful registration closes the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Acolhe_bioregistration.Biometrics;
using Acolhe_bioregistration.Sync;
using log4net;
using Newtonsoft.Json;
using SourceAFIS.Simple;

namespace Acolhe_bioregistration.UI.Tecnico {
/// <summary>
/// "Cadastro de Horário": the técnico chooses Chegando or Saindo and puts a finger on the
/// reader. The code, state, time and template are stored encrypted in Directory/tecnicos and
/// queued in Synchronizer.UploadQueueTecnicos, whose UploadWorker sends them.
/// </summary>
public class TecnicoController {
	private static readonly ILog Logger = LogManager.GetLogger(typeof(TecnicoController));
	private static readonly AfisEngine Afis = new AfisEngine();
	private readonly BiometricBackgroundWorker _biometricBackgroundWorker;
	private Form _form;
	private RadioButton _chegando;
	private RadioButton _saindo;
	private PictureBox _pictureBox;
	private Label _status;

	/// <summary>
	/// Where the records wait until the server takes them.
	/// </summary>
	public static string Folder => Path.Combine(SettingsReader.Directory, "tecnicos");

	public TecnicoController(BiometricBackgroundWorker biometricBackgroundWorker) {
		_biometricBackgroundWorker = biometricBackgroundWorker;
	}

	/// <summary>
	/// Shows the dialog and returns once it is closed.
	/// </summary>
	public void StartTecnicoFlow() {
		_chegando = new RadioButton {Text = TecnicoState.Chegando.ToString(), Location = new Point(12, 12), AutoSize = true};
		_saindo = new RadioButton {Text = TecnicoState.Saindo.ToString(), Location = new Point(12, 38), AutoSize = true};
		_pictureBox = new PictureBox {Location = new Point(170, 12), Size = new Size(150, 188), SizeMode = PictureBoxSizeMode.StretchImage, BorderStyle = BorderStyle.FixedSingle};
		_status = new Label {Text = "Escolha e coloque o dedo no leitor.", Location = new Point(12, 210), Size = new Size(310, 30)};
		using(_form = new Form {Text = "Cadastro de Horário", ClientSize = new Size(330, 245), FormBorderStyle = FormBorderStyle.FixedDialog,
			      MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent}) {
			_form.Controls.AddRange(new Control[] {_chegando, _saindo, _pictureBox, _status});
			// Subscribing on Load and unsubscribing on FormClosing ties the handler to the
			// dialog's lifetime, so later scans don't reach a closed form.
			_form.Load += (sender, e) => _biometricBackgroundWorker.OnScanComplete += OnScanComplete;
			_form.FormClosing += (sender, e) => _biometricBackgroundWorker.OnScanComplete -= OnScanComplete;
			_form.ShowDialog();
		}
	}

	private void OnScanComplete(object sender, EventArgs args) {
		var scan = (ImageScanEvent) args;
		// A scan can still arrive between closing and unsubscribing. Invoke on a disposed form
		// throws ObjectDisposedException, so such a scan is dropped.
		if(_form.IsDisposed)
			return;
		_form.Invoke((MethodInvoker) delegate {
			// A non-empty Label only updates the status text and takes precedence over any image
			// in the same event.
			if(!string.IsNullOrEmpty(scan.Label))
				_status.Text = scan.Label;
			else if(scan.Image != null)
				Register(scan.Image);
		});
	}

	private void Register(Bitmap image) {
		_pictureBox.Image = image;
		// Neither button starts checked, so state is Unknown until the técnico picks one. Such a
		// scan is shown but not stored, and the dialog waits for another.
		TecnicoState state = _chegando.Checked ? TecnicoState.Chegando : _saindo.Checked ? TecnicoState.Saindo : TecnicoState.Unknown;
		if(state == TecnicoState.Unknown) {
			_status.Text = "Escolha Chegando ou Saindo e coloque o dedo de novo.";
			return;
		}
		var person = new Person();
		person.Fingerprints.Add(new Fingerprint {AsBitmap = image});
		// Extract fills the template of the single fingerprint added above, which Store then reads
		// at index 0.
		Afis.Extract(person);
		Store(state, person.Fingerprints[0].Template);
		MessageBox.Show($"Horário registrado: {state}, {DateTime.Now:HH:mm}.", "Cadastro de Horário");
		// Closing raises FormClosing, which unsubscribes, so one registration ends the dialog.
		_form.Close();
	}

	private static void Store(TecnicoState state, byte[] template) {
		string record = JsonConvert.SerializeObject(new {
			codigo = SettingsReader.Username, estado = state.ToString(), timestamp = FingerprintTimestamp.Timestamp, minutea = template
		});
		// The record is encrypted with the public key before it reaches the disk, so the file
		// holds only ciphertext.
		byte[] data = AsymmetricEncryption.Encrypt(Encoding.UTF8.GetBytes(record), 8192, SettingsReader.PublicKey);
		Directory.CreateDirectory(Folder);
		// A new GUID in "N" form (32 hex digits, no dashes) gives each record its own file name.
		string path = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
		File.WriteAllBytes(path, data);
		// The file is written before its path is queued, so the worker never dequeues a path whose
		// file isn't there yet.
		Synchronizer.UploadQueueTecnicos.Enqueue(path);
		Logger.Info($"Salvou o horario ({state}) do tecnico {SettingsReader.Username} em \"{path}\"");
	}
}
}
