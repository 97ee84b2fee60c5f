using System;
using System.Windows.Forms;
using Acolhe_bioregistration.Sync;

namespace Acolhe_bioregistration {
/// <summary>
/// Asks why a resident leaves and sends it to the server; OK only when the server took it.
/// </summary>
public partial class DesligamentoForm : Form {
	private readonly int _type;
	private readonly int _id;

	/// <param name="type">The tipoDespacho: 9 desligar, 8 desistência, 10 evasão, 7 conclusão.</param>
	public DesligamentoForm(int type, int id) {
		InitializeComponent();
		_type = type;
		_id = id;
		Text = $"Desligamento do acolhido {id}";
	}

	private void button_ok_Click(object sender, EventArgs e) {
		if(Synchronizer.DesligarPacient(_id, _type, textBox_justificativa.Text, out string error))
			DialogResult = DialogResult.OK;
		else
			MessageBox.Show(error, Strings.Error);
	}
}
}
