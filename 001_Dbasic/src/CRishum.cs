/*
 * Tracks a trial period in a marker file and reports whether the 30-day trial has run out.
 * BdokTaarih picks the folder, using \windows if it exists and the root otherwise.
 * CreateOrOpenFile then either creates the file with a status code and the current time, or reads
 * the file back. Once the trial has passed, the file is rewritten with only the expired code, so
 * later runs stop at its first line. Any read or parse failure shows a warning and counts as
 * expired.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Dbasic {
  public class CRishum {
    #region Base
    /// <summary>
    /// These values are stored as integers on the file's first line, so changing them would misread
    /// existing files.
    /// </summary>
    public enum RegisterResult { UnregisteredNotExpired = 1, UnregisteredExpired = 2 };

    private const string INIFILE = "ps6sp.dat";
    /// <summary>
    /// Number of days added to the stored first-run time.
    /// </summary>
    private const int TrialTime = 30;
    private string sPath;

    private Form1 form1;

    public CRishum(Form1 form1) {
      this.form1 = form1;
    }
    #endregion

    #region MAIN page

    public RegisterResult BdokTaarih()
		{
      try {
        form1.Text = form1.Text;
        if (Directory.Exists("\\windows")) {
          sPath = "\\windows";
        } else {
          sPath = "\\";
        }
      } catch {
        sPath = "\\";
      }

      return CreateOrOpenFile();
    }

    private RegisterResult CreateOrOpenFile()
		{
			RegisterResult Res;

			// The same en-US culture writes and parses the date, so the text round-trips whatever
			// the device culture is.
			CultureInfo DateFormat = new CultureInfo("en-US", false);

			try {
				// ***INI FILE***
				sPath = Path.Combine(sPath, INIFILE);
				if (!File.Exists(sPath))
        { // DO NOT EXIST - CREATE
          StreamWriter sw = File.CreateText(sPath);

					string CreatedDateStr = DateTime.Now.ToString(DateFormat);
					sw.WriteLine(((int)RegisterResult.UnregisteredNotExpired).ToString(CRunner.cul));
					sw.WriteLine(CreatedDateStr);

          sw.Close();
					Res = RegisterResult.UnregisteredNotExpired;
				}
				else
        { // EXIST - LOAD
          StreamReader sr = File.OpenText(sPath);

          string s = sr.ReadLine();
          // A non-number throws into the catch, and an unknown number falls to default; both count
          // as expired.
          RegisterResult Reg = (RegisterResult)int.Parse(s);

          switch (Reg) {
            case RegisterResult.UnregisteredExpired:
              sr.Close();
              Res = RegisterResult.UnregisteredExpired;
              break;

            case RegisterResult.UnregisteredNotExpired:
              string FirstTimeDateStr = sr.ReadLine();
              sr.Close();

              DateTime FirstTimeDate = this.FirstTimeDate(FirstTimeDateStr, DateFormat);
              // For example, a first run on day 1 expires once the current time passes day 31 at
              // that hour.
              if (FirstTimeDate.AddDays(TrialTime) < DateTime.Now) {
                StreamWriter sw = File.CreateText(sPath);
                FirstTimeDateStr = ((int)RegisterResult.UnregisteredExpired).ToString(CRunner.cul);
                sw.WriteLine(FirstTimeDateStr);
                sw.Close();

                Res = RegisterResult.UnregisteredExpired;
              }
              else
                Res = RegisterResult.UnregisteredNotExpired;
              break;

            default:
              sr.Close();
              Res = RegisterResult.UnregisteredExpired;
              break;
          }
        }
      } catch {
				MessageBox.Show("Can`t read configuration file.\r\nPlease contact software vendor.", "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Res = RegisterResult.UnregisteredExpired;
			}

			return Res;
		}

    private DateTime FirstTimeDate(string sDate, CultureInfo DateFormat)
		{
			DateTime FirstTimeDate;

      FirstTimeDate = DateTime.Parse(sDate, DateFormat);

      return FirstTimeDate;
		}

	#endregion
  } // class CRishum
} // namespace Dbasic
