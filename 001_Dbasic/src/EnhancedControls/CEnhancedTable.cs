using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {
	/// <summary>
	/// A grid bound to its own DataTable, named after the control. TableStyles[0] is mapped to that
	/// table and holds one column style per data column.
	/// </summary>
	public class CEnhancedTable : DataGrid, IEnhancedControl {
		public string name;
		public DataTable dataTable;

		public CEnhancedTable(string name) {
			this.name = name;
			dataTable = new DataTable(name);
			dataTable.Locale = CRunner.cul;
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = name;
			TableStyles.Add(style);
			DataSource = dataTable.DefaultView;
		}

		/// <summary>
		/// The table's colour, used for the cells and for the empty area below them.
		/// </summary>
		public Color propColor {
			get { return BackColor; }
			set { BackColor = value; BackgroundColor = value; }
		}

		public string propName { get { return name; } }
	}
}
