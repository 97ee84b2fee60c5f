using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Acolhe_bioregistration {
/// <summary>
/// Keeps a label telling whether records wait to be sent, in SettingsReader.DataDirectory or
/// SettingsReader.Directory; it runs in the background until the label is gone.
/// </summary>
public class IsSynchronizedBackroundWorker {
	private readonly Label _label;

	public IsSynchronizedBackroundWorker(Label label) {
		_label = label;
		new Thread(Run) {IsBackground = true, Name = "IsSynchronized"}.Start();
	}

	private void Run() {
		while(true) {
			int waiting = SettingsReader.WaitingRecords.Count();
			string text = waiting > 0 ? $"Falta sincronizar {waiting} registro(s)." : "Todos os registros foram sincronizados.";
			try {
				_label.Invoke((MethodInvoker) delegate { _label.Text = text; });
			} catch(InvalidOperationException) {
				// The window closed.
				return;
			}
			Thread.Sleep(2000);
		}
	}
}
}
