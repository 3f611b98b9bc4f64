/*
 * A help window that reads a text file from the application folder and shows it in a full-screen
 * text box. For Keywords.txt the whole text is shown, and each Keywords menu entry scrolls to the
 * line that begins with "*" and the entry's caption. For Controls.txt the constructor calls
 * FindControls, which records where each "@Name" marker sits. A control click then fills htProp
 * and the Properties submenu, and a property click reads both tables. Any other file name shows
 * the text with the Keywords menu present but disabled.
 */
namespace Dbasic
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
    using System.Text;

	public class frmHelp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuKeyWords;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuControls;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem21;
        private System.Windows.Forms.MenuItem menuItem22;
        private System.Windows.Forms.MenuItem mnuProperties;
		private System.Windows.Forms.MenuItem menuItem23;
        private System.Windows.Forms.MenuItem menuItem24;
        private System.Windows.Forms.MenuItem menuItem26;
        private System.Windows.Forms.MenuItem menuItem27;
		/// <summary>
		/// Maps each Properties submenu caption to the name of its description block; it is cleared
		/// and rebuilt on every control click.
		/// </summary>
		private Hashtable htProp;
		private Hashtable htControls;
		private Form1 form1;
        private MenuItem mnuMore;
        private MenuItem menuItem25;
        private MenuItem menuItem28;
        private MenuItem mnuOK;
        private string fileText;


		public frmHelp(string fileName, Form1 form1)
		{
			InitializeComponent();

			// The height is the screen height less 52 units scaled by CRunner.scaleY.
			this.textBox1.Width = Screen.PrimaryScreen.Bounds.Width;
			this.textBox1.Height = (int)(Screen.PrimaryScreen.Bounds.Height - 52 * CRunner.scaleY);

			this.form1 = form1;

			// All three section menus start disabled; the switch below enables only the one that
			// matches the file name.
			this.mnuControls.Enabled = false;
			this.mnuKeyWords.Enabled = false;
			this.mnuProperties.Enabled = false;

			// If the read fails, the error is shown, fileText stays null and later lookups fall into
			// their catch blocks.
			try
			{
                using (StreamReader sr = new StreamReader(Path.Combine(CReturnPath.AppPath(),fileName), Encoding.ASCII))
                {
					this.fileText = sr.ReadToEnd();
				}
			}
			catch (Exception ex)
			{
				Form1.ShowSourceError(ex.Message);
			}


			// Controls.txt returns early, so the full file text is never put in the box; every
			// other name falls through to show it.
			switch(fileName)
			{
				case "Keywords.txt":
					this.mnuKeyWords.Enabled = true;
					break;
				case "Controls.txt":
					this.mnuControls.Enabled = true;
					this.mainMenu1.MenuItems.Remove(this.mnuKeyWords);
					htProp = new Hashtable();
					htControls = new Hashtable();
					this.textBox1.Text = "Please choose a control from the menu.";
					this.FindControls();
					return;
			}

			this.textBox1.Text = this.fileText;
			this.mainMenu1.MenuItems.Remove(this.mnuControls);
			this.mainMenu1.MenuItems.Remove(this.mnuProperties);


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuKeyWords = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.mnuControls = new System.Windows.Forms.MenuItem();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.mnuMore = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.mnuProperties = new System.Windows.Forms.MenuItem();
            this.mnuOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(239, 270);
			this.textBox1.TabIndex = 0;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mnuCopy);
			this.mainMenu1.MenuItems.Add(this.mnuKeyWords);
			this.mainMenu1.MenuItems.Add(this.mnuControls);
			this.mainMenu1.MenuItems.Add(this.mnuProperties);
            this.mainMenu1.MenuItems.Add(this.mnuOK);
			// 
			// mnuCopy
			// 
            this.mnuCopy.Text = "Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuKeyWords
			// 
			this.mnuKeyWords.MenuItems.Add(this.menuItem2);
			this.mnuKeyWords.MenuItems.Add(this.menuItem6);
			this.mnuKeyWords.MenuItems.Add(this.menuItem5);
			this.mnuKeyWords.MenuItems.Add(this.menuItem3);
			this.mnuKeyWords.MenuItems.Add(this.menuItem4);
			this.mnuKeyWords.MenuItems.Add(this.menuItem22);
            this.mnuKeyWords.Text = "Keywords";
			// 
			// menuItem2
			// 
            this.menuItem2.Text = "General";
			this.menuItem2.Click += new System.EventHandler(this.mnuKeywordSection_Click);
			// 
			// menuItem6
			// 
            this.menuItem6.Text = "RunTime Controls";
			this.menuItem6.Click += new System.EventHandler(this.mnuKeywordSection_Click);
			// 
			// menuItem5
			// 
            this.menuItem5.Text = "File";
			this.menuItem5.Click += new System.EventHandler(this.mnuKeywordSection_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Math";
			this.menuItem3.Click += new System.EventHandler(this.mnuKeywordSection_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "String";
			this.menuItem4.Click += new System.EventHandler(this.mnuKeywordSection_Click);
			// 
            // menuItem22
            // 
            this.menuItem22.Text = "Date and Time";
            this.menuItem22.Click += new System.EventHandler(this.mnuKeywordSection_Click);
            // 
			// mnuControls
			// 
			this.mnuControls.MenuItems.Add(this.menuItem24);
			this.mnuControls.MenuItems.Add(this.menuItem1);
			this.mnuControls.MenuItems.Add(this.menuItem16);
			this.mnuControls.MenuItems.Add(this.menuItem7);
			this.mnuControls.MenuItems.Add(this.menuItem8);
			this.mnuControls.MenuItems.Add(this.menuItem9);
            this.mnuControls.MenuItems.Add(this.menuItem25);
			this.mnuControls.MenuItems.Add(this.menuItem10);
			this.mnuControls.MenuItems.Add(this.menuItem26);
            this.mnuControls.MenuItems.Add(this.menuItem27);
			this.mnuControls.MenuItems.Add(this.menuItem11);
			this.mnuControls.MenuItems.Add(this.menuItem19);
			this.mnuControls.MenuItems.Add(this.mnuMore);
            this.mnuControls.Text = "Controls";
			// 
            // menuItem24
            // 
            this.menuItem24.Text = "ArrayList";
            this.menuItem24.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Button";
			this.menuItem1.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Text = "Calendar";
			this.menuItem16.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem7
			// 
            this.menuItem7.Text = "CheckBox";
			this.menuItem7.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "ComboBox";
			this.menuItem8.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem9
			// 
            this.menuItem9.Text = "Form";
			this.menuItem9.Click += new System.EventHandler(this.mnuControl_Click);
			// 
            // menuItem25
            // 
            this.menuItem25.Text = "Hashtable";
            this.menuItem25.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Text = "Image";
			this.menuItem10.Click += new System.EventHandler(this.mnuControl_Click);
			// 
            // menuItem26
            // 
            this.menuItem26.Text = "ImageButton";
            this.menuItem26.Click += new System.EventHandler(this.mnuControl_Click);
			// 
            // menuItem27
            // 
            this.menuItem27.Text = "ImageList";
            this.menuItem27.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Text = "Label";
			this.menuItem11.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Text = "ListBox";
			this.menuItem19.Click += new System.EventHandler(this.mnuControl_Click);
			// 
            // mnuMore
			// 
			this.mnuMore.MenuItems.Add(this.menuItem20);
			this.mnuMore.MenuItems.Add(this.menuItem21);
			this.mnuMore.MenuItems.Add(this.menuItem17);
			this.mnuMore.MenuItems.Add(this.menuItem12);
			this.mnuMore.MenuItems.Add(this.menuItem13);
			this.mnuMore.MenuItems.Add(this.menuItem18);
            this.mnuMore.MenuItems.Add(this.menuItem28);
			this.mnuMore.MenuItems.Add(this.menuItem14);
			this.mnuMore.MenuItems.Add(this.menuItem23);
            this.mnuMore.MenuItems.Add(this.menuItem15);
            this.mnuMore.Text = "More";
            // 
            // menuItem20
            // 
            this.menuItem20.Text = "MenuItem";
            this.menuItem20.Click += new System.EventHandler(this.mnuControl_Click);
            // 
			// menuItem21
			// 
			this.menuItem21.Text = "NumUpDown";
			this.menuItem21.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Text = "OpenDialog";
			this.menuItem17.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Text = "Panel";
			this.menuItem12.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Text = "RadioBtn";
			this.menuItem13.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Text = "SaveDialog";
			this.menuItem18.Click += new System.EventHandler(this.mnuControl_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Text = "Stack";
            this.menuItem28.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Text = "TextBox";
			this.menuItem14.Click += new System.EventHandler(this.mnuControl_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Text = "Table";
            this.menuItem23.Click += new System.EventHandler(this.mnuControl_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Text = "Timer";
            this.menuItem15.Click += new System.EventHandler(this.mnuControl_Click);
			// 
			// mnuProperties
			// 
            this.mnuProperties.Text = "Properties";
            // 
            // mnuOK
            // 
            this.mnuOK.Text = "OK";
            this.mnuOK.Click +=new System.EventHandler(mnuOK_Click);
			// 
			// frmHelp
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			this.Controls.Add(this.textBox1);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmHelp";
			this.Text = "Basic4ppc";
			this.ResumeLayout(false);

		}
		#endregion

        private void mnuCopy_Click(object sender, EventArgs e)
        {
            string selectedText = this.textBox1.SelectedText;
            // An empty selection leaves the clipboard unchanged.
            if (selectedText.Length == 0)
                return;
            Other.Descriptions.SetClipboardData(selectedText);
        }

		private void FindControls()
		{
			try
			{
				foreach (MenuItem mni in this.mnuControls.MenuItems)
				{
					// "More" is a submenu, not a control, so its children are indexed by the next
					// loop instead. A duplicate caption makes Hashtable.Add throw, and the catch
					// replaces the text.
					if (mni.Text != "More")
					{
						int index = fileText.IndexOf("@" + mni.Text, 0);
						this.htControls.Add(mni.Text, index);
					}
				}
				foreach (MenuItem mni in this.mnuMore.MenuItems)
				{
					if (mni.Text != "More")
					{
						int index = fileText.IndexOf("@" + mni.Text, 0);
						this.htControls.Add(mni.Text, index);
					}
				}
				this.htControls.Add("props", fileText.IndexOf("\r\n@\r\n"));
			}
			catch
			{
				this.textBox1.Text = "An error occurred.";
			}
		}

		private void mnuControl_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.htProp.Clear();
				this.mnuProperties.MenuItems.Clear();
				this.mnuProperties.Enabled = true;
				// If "@Button" sits at offset 100, the box shows text from offset 101, starting at
				// "Button", up to the "Properties and Methods" heading. A -1 offset makes IndexOf
				// throw, which the catch reports.
				int index = (int)htControls[((MenuItem)sender).Text];
				int propertiesPos = fileText.IndexOf("Properties and Methods", index);
				this.textBox1.Text = fileText.Substring(index + 1, propertiesPos - index - 1);
				int eventPos = fileText.IndexOf("\r\nEvent", propertiesPos);
				// Only this first search is bounded to the block between the heading and
				// "\r\nEvent". Later searches are not bounded, so the loop also checks pos <
				// eventPos.
				int pos = fileText.IndexOf("\t", propertiesPos, eventPos - propertiesPos);
				string text = null;
				string descName = null;
				while ((pos > -1) && (pos < eventPos))
				{
					int endPos = fileText.IndexOf("\r\n", pos);
					// A line "\tWidth@Size\r\n" gives the caption "Width" and the description name
					// "Size". Without "@", the trimmed caption serves as both.
					int atPos = fileText.IndexOf("@", pos, endPos - pos);
					if (atPos > -1)
					{
						text = fileText.Substring(pos + 1, atPos - pos - 1);
						descName = fileText.Substring(atPos + 1, endPos - atPos - 1).TrimEnd();
					}
					else
					{
						text = fileText.Substring(pos + 1, endPos - pos - 1).TrimEnd();
						descName = text;
					}

					MenuItem mnuItem = new System.Windows.Forms.MenuItem();
					mnuItem.Text = text;
					mnuItem.Click += new System.EventHandler(mnuProperty_Click);
					this.mnuProperties.MenuItems.Add(mnuItem);
					// A caption repeated within one control makes Add throw, and the catch then
					// replaces the text box contents.
					this.htProp.Add(text, descName);
					pos = fileText.IndexOf("\t", endPos);
				}
				
				
			}
			catch
			{
				this.textBox1.Text = "An error occurred.";
			}
		}

		private void mnuProperty_Click(object sender, System.EventArgs e)
		{
			try
			{
				int propPos = (int)htControls["props"];
				string text = ((MenuItem)sender).Text;
				string descName = (string)this.htProp[text];
				// For "@Size\r\nThe size.\r\n@Next", the box shows "Width\r\nThe size.\r\n": the
				// caption, then everything after the header line up to the next "@".
				int index = fileText.IndexOf("@" + descName + "\r\n", propPos);
				int nextIndex = fileText.IndexOf("@", index + 1);
				int headerEnd = fileText.IndexOf("\r\n",index);
				this.textBox1.Text = text + "\r\n" + fileText.Substring(headerEnd + 2, nextIndex - headerEnd - 2);
			}
			catch
			{
				this.textBox1.Text = "An error occurred.";
			}
		}

		private void mnuKeywordSection_Click(object sender, System.EventArgs e)
		{
			try
			{
				string text = ((MenuItem)sender).Text;
				int index = fileText.IndexOf("*" + text);
				// Moving the caret to the end first means the second scroll moves back up to the
				// section. A missing heading gives index -1, and setting SelectionStart to -1
				// throws into the catch.
				this.textBox1.SelectionStart = this.textBox1.Text.Length - 1;
				this.textBox1.ScrollToCaret();
				this.textBox1.SelectionStart = index;
				this.textBox1.ScrollToCaret();
			}
			catch
			{
				this.textBox1.Text = "An error occurred.";
			}
		}

		private void mnuOK_Click(object sender, System.EventArgs e)
		{
            this.Close();
		}
	}
}
