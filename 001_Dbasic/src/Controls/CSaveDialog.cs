/*
 * Gives scripts a save-file dialog. ShortAdd builds one from a designer description string and
 * stores it in CRunner.htControls under its lowercased name, paired with this handler. Property
 * later fetches that dialog by name and reads or sets its file name or filter, or shows it. It
 * returns the position where the interpreter should carry on reading.
 */
using System;
using System.Windows.Forms;

namespace Dbasic.Controls
{
    public class CSaveDialog : CControls
    {

        public CSaveDialog(CRunner CRunner) : base(CRunner) { }

        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {

            RunReturn run;
            SaveFileDialog dialog = (SaveFileDialog)((WrapControl)CRunner.htControls[name]).control;
            // Steps past the word after the control name, so nextWord reads the property name.
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            // When assigning, one more word is skipped before the value expression is evaluated by
            // RunCode.
            if (assign) place.WordI++;

            switch (property)
            {
                case "file":
                    if (assign)
                    {
                        run = CRunner.RunCode(place, true, true, ref locals);
                        place = run.place;
                        dialog.FileName = run.vString;
                        return new MethodReturn(place);
                    }
                    else return new MethodReturn(place, dialog.FileName, 0);

                case "filter":
                    if (assign)
                    {
                        run = CRunner.RunCode(place, true, true, ref locals);
                        place = run.place;
                        dialog.Filter = run.vString;
                        return new MethodReturn(place);
                    }
                    else return new MethodReturn(place, dialog.Filter, 0);

                case "show":
                    DialogResult result = dialog.ShowDialog();
                    // The result is the DialogResult number as text, for example "1" for OK and
                    // "2" for Cancel.
                    return new MethodReturn(place, ((int)result).ToString(CRunner.cul), 0);
            }

            // An unknown property name reads and sets nothing and gives a null text result.
            return new MethodReturn(place);
        }

        public override void AddRunTimeEvent(Object sender, string name) { return; }
        public override void ShortAdd(string s)
        {
            int left, top;
            string controlName, formName, filter;
            // Only the form and control names and the filter are taken from the description; the
            // dialog itself has no position to set.
            CBuildDesigner.SaveDialogGetProperties(s, out formName, out controlName, out left, out top, out filter);

            EnhancedControls.CEnhancedSaveDialog dialog = new EnhancedControls.CEnhancedSaveDialog();
            string name = controlName.ToLower(CRunner.cul);
            dialog.name = name;
            dialog.control.Filter = filter;
            CRunner.htControls.Add(name, new WrapControl(dialog.control, this));
        }
    }
}
