/*
 * On a right click with a non-empty id, and only for the PC and DEM model types, fills the item
 * property window from CharaData and shows it.
 */
using System.Windows.Forms;

namespace MRB2PMX
{
	public partial class MainForm : Form
	{
		private void ViewPropety(object sender, MouseEventArgs e, string id)
		{
			if (TypeIndex != ModelTypeName.PC && TypeIndex != ModelTypeName.DEM)
			{
				return;
			}
			if (e.Button != MouseButtons.Right) return;
			if (id == "") return;
			// A closed window is disposed, so a new one is built before it is used.
			if (ItemPropetyForm.IsDisposed)
			{
				ItemPropetyForm = new ItemPropety(Ec);
			}
			string[] str = CharaData.GetItemProperty(id);
			ItemPropetyForm.SetProperty(str);
			if (ItemPropetyForm.Visible == false)
			{
				ItemPropetyForm.Show(this);
			}
		}

	}
}
