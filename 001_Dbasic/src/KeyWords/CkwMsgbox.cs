/*
 * Shows a modal message box with a message and up to three optional arguments: a title, a
 * button-set code and an icon code, each introduced by a comma. Without them, the title is empty,
 * the buttons are OK and the icon is Question. The DialogResult of the box is returned as its
 * integer value in text.
 */
using System;

using System.Windows.Forms;

namespace Dbasic.KeyWords
{
    public class CkwMsgbox:CkeyWords
    {
        public CkwMsgbox(CRunner CRunner)
            : base(CRunner)
        { }
        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI += 1;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            String s=rr.vString;
            place = rr.place;
              string title="";
            MessageBoxButtons messageBoxButton=MessageBoxButtons.OK;
            MessageBoxIcon messageBoxIcon= MessageBoxIcon.Question;
            // Each optional argument is peeked at for its comma, stepped past and then evaluated,
            // so a button code needs a title before it and an icon code needs a button code.
            if (CRunner.nextWord(false, ref place).Value == ",")
            {
                place.WordI += 1;
                //Title
                rr = CRunner.RunCode(place, true, true, ref locals);
                place = rr.place;
                title = rr.vString;
                //Messjcbos
                if (CRunner.nextWord(false, ref place).Value == ",")
                {
                    place.WordI += 1;
                    rr=CRunner.RunCode(place, false, true, ref locals);
                    place = rr.place;
                    // Codes outside 0 to 5 keep the OK default. For example, 4 gives Yes and No
                    // buttons.
                    switch ((Int32)rr.vDouble)
                    {
                        case 2: messageBoxButton = MessageBoxButtons.AbortRetryIgnore; break;
                        case 0: messageBoxButton = MessageBoxButtons.OK; break;
                        case 1: messageBoxButton = MessageBoxButtons.OKCancel; break;
                        case 3: messageBoxButton = MessageBoxButtons.YesNoCancel; break;
                        case 4: messageBoxButton = MessageBoxButtons.YesNo; break;
                        case 5: messageBoxButton = MessageBoxButtons.RetryCancel; break;
                    }
                    //MesJcbsIcon
                    if (CRunner.nextWord(false, ref place).Value == ",")
                    {
                        place.WordI += 1;
                        rr = CRunner.RunCode(place, false, true, ref locals);
                        place = rr.place;
                        // The accepted icon codes are 0 for none and 16, 32, 48 and 64. Any other
                        // value keeps the Question icon.
                        switch ((Int32)rr.vDouble)
                        {
                            case 48: messageBoxIcon = MessageBoxIcon.Exclamation; break;
                            case 16: messageBoxIcon = MessageBoxIcon.Error; break;
                            case 0: messageBoxIcon = MessageBoxIcon.None; break;
                            case 32: messageBoxIcon = MessageBoxIcon.Question; break;
                            case 64: messageBoxIcon = MessageBoxIcon.Asterisk; break;
                        }
                    }
                }
            }
            // Steps over the closing parenthesis before the box is shown.
            place.WordI += 1;
            // The pressed button is returned as its DialogResult number, for example 6 for Yes or
            // 7 for No.
            Int32 val = (Int32)MessageBox.Show(s, title, messageBoxButton
            , messageBoxIcon, MessageBoxDefaultButton.Button1);
            return new MethodReturn(place, val.ToString(Dbasic.CRunner.cul));
        }
    }
}
