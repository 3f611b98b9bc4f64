/*
 * Draws a placeholder for a picture control on the form designer, showing a bitmap loaded from a
 * file relative to CRunner.b4pDir in one of three modes. ToString writes an "addimage(...)@"
 * command, and FromString rebuilds a control from one and attaches it to its owner among
 * alControls. SpecialProperties reads and writes the designer's property fields and can replace or
 * clear the picture. Input goes to frmDesign, and ChangeProperties must follow any change of
 * colour or bitmap before painting shows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Dbasic.DesignControls
{
	public class CDesignImage: Panel, IDesignControl
	{
		private System.Drawing.Font fontVal;
		private bool enabledVal = true;
		private bool visibleVal = true;

		private bool mouseDown;
		private bool mouseMove;
		private int px;
		private int py;
		private string nameVal;
		private frmDesign frmDesign;
		private frmDesign.MouseMode mouseMode;
		/// <summary>
		/// Shared by all instances; EventsName returns this array itself.
		/// </summary>
		static protected string [] events  = {"Click"};
		private SolidBrush brush = new SolidBrush(Color.Beige);
		/// <summary>
		/// Starts out matching the background, so no border shows; a red pen marks the selected
		/// control.
		/// </summary>
		private Pen pen = new Pen(Color.Blue);

		/// <summary>
		/// Holds "cCenterImage", "cStretchImage" or "cNormalImage"; painting compares it without
		/// regard to case.
		/// </summary>
		private string imageMode;
		/// <summary>
		/// Owned by this control and disposed when the picture is replaced or the control is
		/// disposed.
		/// </summary>
		private Bitmap bitmap;
		private string picFile = "";

		/// <summary>
		/// The source area of the bitmap for DrawImage; it stays 0×0 until ChangeProperties copies
		/// the bitmap's size into it.
		/// </summary>
		private Rectangle srcRect = new System.Drawing.Rectangle(0, 0, 0, 0);
		private Rectangle destRect = new System.Drawing.Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Used for new controls from the toolbox and by CopyControl; the pen takes the background
        /// colour so the border does not show.
        /// </summary>
        public CDesignImage(frmDesign frmDesign)
		{
			this.Text = "";
			font = frmDesign.font;
			this.Size = new Size (80, 80);
			this.BackColor = Color.Beige;
			pen.Color = this.BackColor;
			this.frmDesign = frmDesign;
		
			this.MouseDown += new MouseEventHandler (CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler (CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler (CDesignButton_MouseUp);

			this.Resize += new EventHandler (CDesignButton_Resize);

			this.imageMode = "cCenterImage";
		}

		/// <summary>
		/// Used by FromString, which sets imageMode, colours and position afterwards.
		/// </summary>
		public CDesignImage (frmDesign frmDesign, string name)     
		{
			this.Text = "";
			this.name = name;
			font = frmDesign.font;
			this.frmDesign = frmDesign;
		
			this.MouseDown += new MouseEventHandler (CDesignButton_MouseDown);
			this.MouseMove += new MouseEventHandler (CDesignButton_MouseMove);
			this.MouseUp += new MouseEventHandler (CDesignButton_MouseUp);
			this.Resize += new EventHandler (CDesignButton_Resize);

		}

		/// <summary>
		/// The file is opened as temp and copied into a new Bitmap, so disposing temp releases the
		/// file and the returned bitmap does not depend on it. Any failure shows an error and
		/// returns null, which callers treat as no picture.
		/// </summary>
		public static Bitmap LoadPicture (string pic)
		{
			Bitmap bm = null;
			try
			{
				using (Bitmap temp = new Bitmap (Path.Combine(CRunner.b4pDir, pic)))
				{
					bm = new Bitmap (temp);
				}
			}
			catch
			{
				Form1.ShowSourceError ("Can't load image: " + pic);
			}

			return bm;
		}
                

		private void CDesignButton_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus ();
			frmDesign.ActiveControl = this;
			// px, py, mouseMode and mouseDown keep drag state between events; the designer updates
			// them through ref.
			frmDesign.mMouseDown (this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown);
		}

		private void CDesignButton_MouseMove(object sender, MouseEventArgs e)
		{
			frmDesign.mMouseMove (this, ref px, ref py, e.X, e.Y, ref mouseMode, ref mouseDown, ref mouseMove);
		}

		private void CDesignButton_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clearing both flags ends the drag before the repaint.
			mouseDown = false;
			mouseMove = false;
			this.Refresh ();
		}

		private void CDesignButton_Resize (object sender, System.EventArgs e)
		{
			this.Refresh ();
		}

		public override string ToString()
		{
			string s;

			// The parent name is lowercased to match FromString's owner search. Unlike the other
			// fields, the final visible flag is passed false as the second argument.
			s = "addimage(" + frmDesign.Psik(((IDesignControl)this.Parent).name.ToLower(CRunner.cul), true, false) + 
				frmDesign.Psik(this.name, true, false) + 
				frmDesign.Psik(this.Left, true) + 
				frmDesign.Psik(this.Top, true) + 
				frmDesign.Psik(this.Width, true) + 
				frmDesign.Psik(this.Height, true) +
				frmDesign.Psik(this.imageMode, true, true) +
				frmDesign.Psik(this.picFile, true, true) +
				frmDesign.Psik(this.BackColor.R, true) + 
				frmDesign.Psik(this.BackColor.G, true) +
				frmDesign.Psik(this.BackColor.B, true) +
				frmDesign.Psik(this.myEnabled.ToString(CRunner.cul), true, false) + 
				frmDesign.Psik(this.myVisible.ToString(CRunner.cul), false, false) + 
				")@";

			return s;
		}

		public static void FromString (frmDesign _frmDesign, string s)
		{
			int x, y, w, h;
			string sOwnerName;
			string sName;
			string imageMode;
			string picFile;
			System.Drawing.Color myBackColor;
			bool enabled, visible;

			CBuildDesigner.ImageGetProperties (s, out sOwnerName, out sName, out x, out y, out w, out h, out imageMode, out picFile, out  myBackColor, out enabled, out visible);
            
			CDesignImage pic = new CDesignImage (_frmDesign, sName);
			pic.Left = x;
			pic.Top = y;
			pic.BackColor = myBackColor;

			// The mode is matched without regard to case and stored in one spelling; for example,
			// "CSTRETCHIMAGE" becomes "cStretchImage", and any unknown value becomes
			// "cNormalImage".
			switch (imageMode.ToLower (CRunner.cul))
			{
				case "ccenterimage":
				{
					pic.imageMode = "cCenterImage";
					break;
				}
				case "cstretchimage":
				{
					pic.imageMode = "cStretchImage";
					break;
				}
				default:
				{
					pic.imageMode = "cNormalImage";
					break;
				}
			}

			pic.picFile = picFile;
			// An empty path leaves bitmap null, so only the background is painted.
			if (picFile.Length > 0)
			{
				pic.bitmap = LoadPicture (picFile);
			}
			pic.myEnabled = enabled;
			pic.myVisible = visible;

			IDesignControl owner = null;
			// The owner is the first control whose lowercased name equals sOwnerName.
			foreach (IDesignControl c in _frmDesign.alControls)
			{
				if (c.name.ToLower(CRunner.cul) == sOwnerName)
				{
					owner = c;
					break;
				}
			}
			
			((Control)owner).Controls.Add (pic);
			_frmDesign.alControls.Add (pic);
			
			// The size is set after the control joins its owner; ChangeProperties then sets
			// srcRect from the loaded bitmap.
			pic.Width = w;
			pic.Height = h;
			pic.ChangeProperties ();
		}



		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		public void ChangeProperties ()
		{
			brush.Color = this.BackColor;
			// Resetting the pen to the background colour hides any border until PenColor sets it
			// again.
			pen.Color = this.BackColor;
			if (bitmap != null)
			{
				// Makes the whole bitmap the source; without this step srcRect keeps its previous
				// size.
				srcRect.Height = bitmap.Height;
				srcRect.Width = bitmap.Width;
			}
			this.Refresh ();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics grph = e.Graphics;
			grph.FillRectangle (this.brush, 0, 0, this.Width, this.Height);
			if (bitmap != null)
			{
				switch (imageMode.ToLower (CRunner.cul))
				{
					case "ccenterimage":
					{
						// Centres the image at its native size: an 80×80 control with a 40×20
						// bitmap draws at (20, 30, 40, 20). A bitmap larger than the control gets
						// a negative offset and is clipped on both sides.
						grph.DrawImage (bitmap, new Rectangle ((this.Width / 2) - (bitmap.Width / 2), (this.Height / 2) - (bitmap.Height / 2), bitmap.Width, bitmap.Height), this.srcRect, GraphicsUnit.Pixel);
						break;
					}
					case "cstretchimage":
					{
						// Scales the whole bitmap to the control's size without keeping its aspect
						// ratio.
						grph.DrawImage (bitmap, new Rectangle (0, 0, this.Width, this.Height), this.srcRect, GraphicsUnit.Pixel);
						break;
					}
					default:
					{
						// Draws at native size from the top-left corner, clipped by the control's
						// edges.
						grph.DrawImage (bitmap, new Rectangle (0, 0, bitmap.Width, bitmap.Height), this.srcRect, GraphicsUnit.Pixel);
						break;
					}
				}
			}
			if (pen.Color == Color.Red)
			{
				grph.DrawRectangle (this.pen, 0, 0, this.Width - 1, this.Height - 1);    
				frmDesign.PaintRedPen (e, this);
			}
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the bitmap this control owns before the Panel is disposed.
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
			base.Dispose (disposing);
		}

		#region IDesignControl Members

		public string name
		{
			get
			{
				return nameVal;
			}
			set
			{
				nameVal =  value;
			}
		}

		public Font font
		{
			get
			{
				return fontVal;
			}
			set
			{
				fontVal = value;
			}
		}

		public System.Drawing.Color PenColor
		{
			set
			{
				pen.Color = value;
			}
		}
	
		public string[] EventsName
		{
			get
			{
				return events;
			}
		}

		public bool myEnabled
		{
			get
			{
				return enabledVal;
			}
			set
			{
				enabledVal = value;
			}
		}

		public bool myVisible
		{
			get
			{
				return visibleVal;
			}
			set
			{
				visibleVal = value;
			}
		}

		public void CopyControl()
		{
			CDesignImage newControl = new CDesignImage (this.frmDesign);

			newControl.Left = this.Left + 10;
			newControl.Top = this.Top + 10; 
			newControl.imageMode = this.imageMode;
			newControl.name = frmDesign.NextAvailableName ("Image");
			newControl.font = this.font;
			newControl.BackColor = this.BackColor;
			newControl.ForeColor= this.ForeColor;
			newControl.picFile = this.picFile;
			newControl.Parent = this.Parent;
			newControl.Width = this.Width;
			newControl.Height = this.Height;
			// The picture is loaded again from its file rather than shared, so each control
			// disposes only its own bitmap.
			if (this.picFile.Length > 0)
			{
				newControl.bitmap = LoadPicture (this.picFile);
			}
			newControl.myEnabled = this.myEnabled;
			newControl.myVisible = this.myVisible;
			
			// The copy goes right after its parent in alControls; if the parent is not listed,
			// IndexOf gives -1 and the copy goes first.
			int i = frmDesign.alControls.IndexOf(this.Parent);
			frmDesign.alControls.Insert (i + 1, newControl);
			newControl.BringToFront ();
			newControl.ChangeProperties ();
		}

		public void SpecialProperties(bool close, bool save)
		{
			// close true ends editing and re-enables the text and font fields; close false starts
			// editing and enables only the image fields.
			frmDesign.txtFontColor.Enabled = close;
			frmDesign.txtFontSize.Enabled = close;
			frmDesign.txtImage.Enabled  = !close;
			frmDesign.cmbImageMode.Enabled  = !close;
			frmDesign.txtText.Enabled = close;

			if (save)
			{
				// With save true, the designer's image fields are applied before they are refilled
				// or cleared below.
				imageMode = frmDesign.cmbImageMode.SelectedItem.ToString ();
				if (frmDesign.txtImage.Text.Length > 0)
				{
					// The bitmap is reloaded only when the path has changed.
					if (frmDesign.txtImage.Text != this.picFile)
					{
						try
						{
							// Without a known application directory, the old picture and path stay
							// as they are.
							if (CRunner.b4pDir == "")
							{
								Form1.ShowSourceError ("Unknown application directory. Please save the source code first.");
							}
							else
							{
								picFile = frmDesign.txtImage.Text;
								// The old bitmap is disposed once the new one is in place. A load
								// that fails gives null and clears the path too.
								using (bitmap)
								{
									bitmap = LoadPicture (picFile);
								}
								if (bitmap == null)
								{
									picFile = "";
								}
							}
						}
						catch
						{
							picFile = "";
							Form1.ShowSourceError ("Error loading image file.");
						}
					}
				}
				else
				{
					// An empty path removes the picture and frees its bitmap.
					picFile = "";
					if (bitmap != null)
					{
						bitmap.Dispose();
					}
					bitmap = null;
				}
			}
             
			// Opening fills the fields from this control; closing clears them.
			if (!close)
			{
				frmDesign.txtText.Text = "";
				frmDesign.txtImage.Text = picFile;
				frmDesign.cmbImageMode.SelectedItem = imageMode;
			}
			else
			{
				frmDesign.txtImage.Text = "";
				frmDesign.cmbImageMode.SelectedIndex = -1; 
			}
		}

		/// <summary>
		/// These explicit IDesignControl members pass straight through to the Panel's position and
		/// size.
		/// </summary>
		int IDesignControl.Top
		{
			get
			{
				return base.Top;
			}
			set
			{
				base.Top = value;
			}
		}

		int IDesignControl.Left
		{
			get
			{
				return base.Left;
			}
			set
			{
				base.Left = value;
			}
		}

		int IDesignControl.Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}


		int IDesignControl.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}
		#endregion
	}
}
