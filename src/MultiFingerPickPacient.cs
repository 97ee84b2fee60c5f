using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Acolhe_bioregistration.Model;

namespace Acolhe_bioregistration {
/// <summary>
/// Lets the técnico choose the resident to recognise with several fingers; Id is the choice.
/// </summary>
public partial class MultiFingerPickPacient : Form {
	private readonly List<long> _ids = new List<long>();

	public int Id { get; private set; } = -1;

	public MultiFingerPickPacient() {
		InitializeComponent();
	}

	/// <summary>
	/// Offers the given residents (only Id is read), named from the list of names.
	/// </summary>
	public void SetData(List<FingerprintTemplate> pacients, List<Database.NameId> names) {
		foreach(FingerprintTemplate pacient in pacients) {
			_ids.Add(pacient.Id);
			listBox_acolhidos.Items.Add($"{pacient.Id} - {names.FirstOrDefault(n => n.Id == pacient.Id)?.Name}");
		}
	}

	private void button_ok_Click(object sender, EventArgs e) {
		if(listBox_acolhidos.SelectedIndex < 0)
			return;
		Id = (int) _ids[listBox_acolhidos.SelectedIndex];
		DialogResult = DialogResult.OK;
	}
}
}
