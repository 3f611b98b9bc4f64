/*
 * Wraps an OpenFileDialog for scripts. ShortAdd builds it from a designer line and registers it
 * under its lowercased name, and Property reads or writes its file name and filter or shows it
 * modally.
 */
using System;
using Dbasic.EnhancedControls;
using System.Windows.Forms;

namespace Dbasic.Controls {
	public class COpenDialog: CControls {

        public COpenDialog(CRunner CRunner)
            : base(CRunner) {
		}
		protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals){
			OpenFileDialog ofd = (OpenFileDialog)((WrapControl)CRunner.htControls[name]).control;

			place.WordI = place.WordI + 1;
			string property = CRunner.nextWord(true, ref place).Value;

			if (assign){
				place.WordI = place.WordI + 1;
			}

			switch (property){
				case "file":
					if (assign){
						RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						ofd.FileName = rr.vString;
						return new MethodReturn(place);
					}
					else{
						return new MethodReturn(place, ofd.FileName, 0);
					}
				case "filter":
					if (assign){
						RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
						place = rr.place;
						ofd.Filter = rr.vString;
						return new MethodReturn(place);
					}
					else{
						return new MethodReturn(place, ofd.Filter, 0);
					}
				case "show":
					// Show blocks until the dialog closes and returns the DialogResult as an
					// integer string, "1" for OK and "2" for Cancel.
					DialogResult dr = ofd.ShowDialog();
					return new MethodReturn(place, ((int)dr).ToString(CRunner.cul), 0);

			}

			// Unknown property names return the position without a value.
			return new MethodReturn(place);

		}

        public override void ShortAdd(string s){

            CEnhancedOpenDialog dialog = new CEnhancedOpenDialog();

            int left;
            int top;
            string name;
            string filter;
            string parent;

            // Of the designer values, only the name and the filter are applied to the dialog.
            CBuildDesigner.OpenDialogGetProperties(s, out parent, out name, out left, out top, out filter);
            dialog.name = name.ToLower(CRunner.cul);

            dialog.control.Filter = filter;

            CRunner.htControls.Add(dialog.name, new WrapControl(dialog.control, this));
        }

        /// <summary>
        /// Dialog objects take no run-time events; every event name is ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string name){
        }
	}
}
