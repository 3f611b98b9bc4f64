/*
 * Implements the script runtime's form object: it creates forms from script calls or designer
 * strings and handles every property or method word that follows a form name. Property finds the
 * form in CRunner.htControls and switches on the member word. Drawing helpers evaluate their
 * comma-separated arguments one by one through CRunner.RunCode, stepping place.WordI over each
 * separator. They paint on the form's background graphics or on its optional foreground bitmap,
 * then invalidate the touched area. Window events run script subs named after the form plus an
 * event suffix, and HideForm turns closing a form into hiding it, except when the program is
 * quitting.
 */
namespace Dbasic.Controls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using Dbasic.EnhancedControls;
    using System.Drawing;
    using System.Windows.Forms;

    public class Cform : CControls
    {
        string[] vars = new string[3];

        public Cform(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Resolves the form named at place, steps to the member word and, when assigning, skips
        /// one more word so place sits on the value expression. Results use MethodReturn(place) for
        /// no value or MethodReturn(place, text, 0) for a value read as a string.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            // The control registered under this name must wrap a CEnhancedForm, otherwise the cast
            // throws.
            CEnhancedForm frm = (CEnhancedForm)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string word = CRunner.nextWord(true, ref place).Value;
            if (assign)
                place.WordI++;

            switch (word)
            {
            case "show":
                {
                    // The first form ever shown becomes the main form, and closing the main form
                    // ends the program in HideForm.
                    if (object.ReferenceEquals(CRunner.mainForm, null))
                        CRunner.mainForm = frm;

                    frm.MinimizeBox = false;
                    // The flag keeps the Closing handler from being attached again on every Show,
                    // which would make HideForm and the close sub run several times per close.
                    if (!frm.hideEventAdded)
                    {
                        frm.Closing += new CancelEventHandler(HideForm);
                        frm.hideEventAdded = true;
                    }
                    // The script's show sub runs before the window is actually displayed.
                    if (CRunner.htSubs.ContainsKey(frm.name + "_show"))
                        Show(frm);

                    frm.Show();
                    CRunner.shownForm = frm;
                    frm.activeState = true;
                }
                return new MethodReturn(place);
            case "color":
                if (assign)
                {
                    frm.BackColor = CRunner.GetColor(ref place, ref locals);
                    // Setting a colour repaints the whole backing surface, so anything drawn
                    // earlier on the background is erased.
                    using (SolidBrush brush = new SolidBrush(frm.BackColor)) frm.graphics.FillRectangle(brush, 0, 0, frm.Width, frm.Height);
                    frm.Refresh();
                    return new MethodReturn(place);
                }
                else
                    return new MethodReturn(place, frm.BackColor.ToArgb().ToString(CRunner.cul), 0);
            case "dispose":
                CRunner.ThrowError("Forms do not support Dispose method.", place.LineI);
                break;
            case "image":
                if (assign)
                {
                    // An empty string clears the background to BackColor. Otherwise the value is
                    // turned into a bitmap by BitmapFromString and stretched over destRect, unlike
                    // loadpicture, which treats its argument as a file path.
                    RunReturn rrImage = CRunner.RunCode(place, true, true, ref locals);
                    place = rrImage.place;
                    if (rrImage.vString.Length == 0)
                        using (SolidBrush brush = new SolidBrush(frm.BackColor)) frm.graphics.FillRectangle(brush, 0, 0, frm.Width, frm.Height);
                    else
                        LoadPicture(frm, CRunner.BitmapFromString(rrImage.vString));
                    frm.Refresh();
                }
                else
                {
                    // The image object is handed over through CRunner.returnObject, and the string
                    // returned is only "~" plus the form name plus ".".
                    CRunner.returnObject = frm.ReturnImage;
                    return new MethodReturn(place, "~" + frm.name + ".", 0);
                }
                return new MethodReturn(place);
            case "visible":
                if (assign)
                {
                    CRunner.ThrowError("Use Hide / Show with forms instead of visible.", place.LineI);
                    break;
                }
                else
                    return new MethodReturn(place, frm.Visible.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
            case "close":
                // Close goes through the Closing event, so HideForm decides whether the window is
                // hidden, kept or really closed.
                if (object.ReferenceEquals(frm, CRunner.mainForm) || frm.Visible)
                    frm.Close();
                return new MethodReturn(place);
            case "width":
                // Reports the screen width in script coordinates; a 480-pixel screen with fixX of
                // 2 gives "240".
                return new MethodReturn(place, (Screen.PrimaryScreen.Bounds.Width / CRunner.fixX).ToString(CRunner.cul), 0);
            case "height":
                // Reserves 52 unscaled pixels before converting; a 640-pixel screen with scaleY
                // and fixY both 2 gives (640 - 104) / 2 = "268".
                return new MethodReturn(place, ((Screen.PrimaryScreen.Bounds.Height - 52 * CRunner.scaleY) / CRunner.fixY).ToString(CRunner.cul), 0);
            case "cancelclose":
                // HideForm reads this flag after the close sub runs, and Close resets it to false
                // first, so a close sub must set it again on every close it wants to cancel.
                frm.cancelClose = true;
                return new MethodReturn(place);
            case "loadpicture":
                // The argument must begin with "(". The final increment steps over the word that
                // follows the evaluated argument.
                if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                    CRunner.ThrowError("Missing \"(\"", place.LineI);
                RunReturn picturename = CRunner.RunCode(place, true, true, ref locals);
                place = picturename.place;
                if (picturename.vString.Length == 0)
                    using (SolidBrush brush = new SolidBrush(frm.BackColor)) frm.graphics.FillRectangle(brush, 0, 0, frm.Width, frm.Height);
                else
                    LoadPicture(frm, picturename.vString);
                frm.Refresh();
                place.WordI++;
                return new MethodReturn(place);
            case "forelayer":
                if (assign)
                {
                    RunReturn rrForeLayer = CRunner.RunCode(place, true, true, ref locals);
                    place = rrForeLayer.place;
                    // bool.Parse accepts only true or false text, in any letter case, and throws a
                    // FormatException for anything else.
                    frm.foreLayer = bool.Parse(rrForeLayer.vString);
                    // The foreground bitmap is created once, on the first switch to true. Turning
                    // the layer off and on again reuses the same bitmap and keeps its contents.
                    if (frm.foreLayer && object.ReferenceEquals(frm.foreBitmap, null))
                    {
                        // The layer is sized to the client area divided by the fix factors, so it
                        // is addressed in script coordinates.
                        frm.foreBitmap = new Bitmap((int)(frm.ClientSize.Width / CRunner.fixX), (int)(frm.ClientSize.Height / CRunner.fixY));
                        frm.foreGraphics = Graphics.FromImage(frm.foreBitmap);
                        frm.foreGraphics.FillRectangle(CRunner.foreBrush, frm.destRect);
                        // Setting the colour key makes TransColor pixels transparent whenever the
                        // layer is drawn with imageAttr.
                        frm.imageAttr.SetColorKey(CRunner.TransColor, CRunner.TransColor);
                    }
                    return new MethodReturn(place);
                }
                else
                    return new MethodReturn(place, frm.foreLayer.ToString(CRunner.cul).ToLower(CRunner.cul), 0);
            case "line":
                // The plain drawing words paint on the background surface, and getpixel reads the
                // background bitmap.
                return new MethodReturn(Line(frm, frm.graphics, place, ref locals));
            case "polygon":
                return new MethodReturn(Polygon(frm, frm.graphics, place, ref locals));
            case "circle":
                return new MethodReturn(Circle(frm, frm.graphics, place, ref locals));
            case "drawstring":
                return new MethodReturn(DrawString(frm, frm.graphics, place, ref locals));
            case "drawimage":
                return new MethodReturn(DrawImage(frm, frm.graphics, place, ref locals));
            case "getpixel":
                return GetPixel(frm.bitmap, place, ref locals);
            case "fcircle":
                // Each f-prefixed word needs the foreground layer on, because foreGraphics and
                // foreBitmap exist only after ForeLayer was first set to true.
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(Circle(frm, frm.foreGraphics, place, ref locals));
            case "fdrawstring":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(DrawString(frm, frm.foreGraphics, place, ref locals));
            case "fdrawimage":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(DrawImage(frm, frm.foreGraphics, place, ref locals));
            case "fline":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(Line(frm, frm.foreGraphics, place, ref locals));
            case "fpolygon":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(Polygon(frm, frm.foreGraphics, place, ref locals));
            case "ferase":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return new MethodReturn(Erase(frm, place, ref locals));
            case "fgetpixel":
                if (!frm.foreLayer)
                    CRunner.ThrowError("ForeLayer property must be true.", place.LineI);
                return GetPixel(frm.foreBitmap, place, ref locals);

            default:
                break;
            }

            // Words not handled above are passed to the property handling shared by all controls;
            // anything still unknown returns no value.
            if (CRunner.htSharedProperties.Contains(word))
                return CRunner.SharedProperties(frm, word, ref place, assign, ref locals);

            return new MethodReturn(place);
        }

        /// <summary>
        /// Reads X and Y as two expressions, skipping one word before each and one after Y. The
        /// doubles are truncated toward zero by the int casts, and Bitmap.GetPixel throws for
        /// coordinates outside the bitmap.
        /// </summary>
        public MethodReturn GetPixel(Bitmap bmp, Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y = (int)rr.vDouble;

            place.WordI++;

            return new MethodReturn(place, bmp.GetPixel(X, Y).ToArgb().ToString(CRunner.cul), 0);
        }

        /// <summary>
        /// Expects X1, Y1, X2, Y2 and a colour, optionally followed by "," and a mode word. Mode b
        /// outlines the rectangle, bf fills it, and without the comma a line is drawn.
        /// </summary>
        private Place Line(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X2 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y2 = (int)rr.vDouble;

            place.WordI++;
            Color color = CRunner.GetColor(ref place, ref locals);
            // Normalises the corners so either order works; (10,20) to (4,5) gives x 4, y 5, width
            // 6, height 15.
            Rectangle rect = new Rectangle(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Abs(X2 - X1), Math.Abs(Y2 - Y1));

            if (CRunner.nextWord(false, ref place).Value == ",")
            {
                place.WordI++;
                string bOrF = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
                // After the comma, a mode word other than b or bf draws nothing.
                switch (CRunner.UnfixModuleNames(bOrF))
                {
                case "b":
                    using (Pen pen = new Pen(color)) g.DrawRectangle(pen, rect);
                    break;
                case "bf":
                    using (SolidBrush brush = new SolidBrush(color)) g.FillRectangle(brush, rect);
                    break;
                }
            }
            else
                using (Pen pen = new Pen(color)) g.DrawLine(pen, X1, Y1, X2, Y2);

            // The region grows by one pixel each way because outlines and lines reach the far edge
            // pixel; here that repaints 7 by 16.
            rect.Height++;
            rect.Width++;
            form.FixedInvalidate(rect);

            place.WordI++;

            return place;
        }

        /// <summary>
        /// Draws a polygon from script arrays. It reads an array name and start index, then either
        /// a second name and start index or nothing (for a two-column array), then a point count, a
        /// colour and an optional ",f" to fill.
        /// </summary>
        private Place Polygon(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            int i;
            int bottom;
            int left;
            int top;
            int right;

            int counter;
            string strArray = CRunner.nextWord(true, ref place).Value;
            // When an opening parenthesis follows the name, two words are skipped to reach the
            // start index expression.
            if (CRunner.nextWord(true, ref place).Value == "(")
                place.WordI += 2;

            // Check if it's an array or not.
            ArrayVariable array;
            bool isArray;
            bool isTwoDim = false;
            // Whether the data is a global array is decided from the first name only; the Y name
            // is then looked up the same way, so both names must be of the same kind.
            if (!CRunner.globals.Arrays.TryGetValue(strArray, out array))
                isArray = false;
            else
            {
                isArray = true;
                if (array.Rank == 2)
                    isTwoDim = true;
            }

            // Throw an error if it's a structure
            if (isArray && array.VariableType != typeof(string) && array.VariableType != typeof(double))
                throw new Exception("Array or structure type must be Number (double), String or undefined.");

            RunReturn rrStart = CRunner.RunCode(place, false, true, ref locals);
            place = rrStart.place;
            int xStart = (int)rrStart.vDouble;

            int yStart = 0;
            string strY = "";
            // A two-dimensional array carries both coordinates in columns 0 and 1 of each row, so
            // no second name is read for it.
            if (!isTwoDim)
            {
                place.WordI++;
                strY = CRunner.nextWord(true, ref place).Value;
                if (CRunner.nextWord(true, ref place).Value == "(")
                    place.WordI += 2;
                RunReturn rrYStart = CRunner.RunCode(place, false, true, ref locals);
                place = rrYStart.place;
                yStart = (int)rrYStart.vDouble;
            }

            place.WordI++;
            RunReturn rrCount = CRunner.RunCode(place, false, true, ref locals);
            place = rrCount.place;
            int count = (int)rrCount.vDouble;

            place.WordI++;
            Color color = CRunner.GetColor(ref place, ref locals);

            // The first point is read before each loop, so count must be at least 1.
            Point[] points = new Point[count];
            if (isTwoDim)
            {
                // The bounding box is tracked while the points are read; the points (2,3), (8,1)
                // and (5,9) give left 2, right 8, top 1 and bottom 9.
                left = right = points[0].X = (int)array.ToDoubleValue(new int[] { xStart, 0 });
                top = bottom = points[0].Y = (int)array.ToDoubleValue(new int[] { xStart, 1 });
                for (i = 1; i < count; i++)
                {
                    left = Math.Min(left, points[i].X = (int)array.ToDoubleValue(new int[] { xStart + i, 0 }));
                    right = Math.Max(right, points[i].X);
                    top = Math.Min(top, points[i].Y = (int)array.ToDoubleValue(new int[] { xStart + i, 1 }));
                    bottom = Math.Max(bottom, points[i].Y);
                }
            }
            else
            {
                if (!isArray)
                {
                    // A name that is not a global array is treated as a list control whose items
                    // are number strings, parsed with the runner's culture.
                    ArrayList xList = ((ArrayList)((WrapControl)CRunner.htControls[strArray]).control);
                    left = right = points[0].X = (int)double.Parse((string)xList[xStart], CRunner.cul);
                    for (i = 1; i < count; i++)
                    {
                        left = Math.Min(left, points[i].X = (int)double.Parse((string)xList[xStart + i], CRunner.cul));
                        right = Math.Max(right, points[i].X);
                    }
                }
                else
                {
                    left = right = points[0].X = (int)array.ToDoubleValue(new int[] { xStart });
                    for (i = 1; i < count; i++)
                    {
                        left = Math.Min(left, points[i].X = (int)array.ToDoubleValue(new int[] { xStart + i }));
                        right = Math.Max(right, points[i].X);
                    }
                }

                if (!isArray)
                {
                    ArrayList yList = ((ArrayList)((WrapControl)CRunner.htControls[strY]).control);
                    top = bottom = points[0].Y = (int)double.Parse((string)yList[yStart], CRunner.cul);
                    for (counter = 1; counter < count; counter++)
                    {
                        top = Math.Min(top, points[counter].Y = (int)double.Parse((string)yList[yStart + counter], CRunner.cul));
                        bottom = Math.Max(bottom, points[counter].Y);
                    }
                }
                else
                {
                    ArrayVariable yArray = CRunner.globals.Arrays[strY];
                    top = bottom = points[0].Y = (int)yArray.ToDoubleValue(new int[] { yStart });
                    for (counter = 1; counter < count; counter++)
                    {
                        top = Math.Min(top, points[counter].Y = (int)yArray.ToDoubleValue(new int[] { yStart + counter }));
                        bottom = Math.Max(bottom, points[counter].Y);
                    }
                }
            }

            // With the example points, the inclusive box becomes x 2, y 1, width 7, height 9.
            Rectangle rect = new Rectangle(left, top, right - left + 1, bottom - top + 1);
            // Fills only when a comma is followed by the word f. The extra increment, done only on
            // this branch, steps past that word.
            if (CRunner.nextWord(true, ref place).Value == "," && CRunner.UnfixModuleNames(CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul)) == "f")
            {
                SolidBrush brush = new SolidBrush(color);
                g.FillPolygon(brush, points);
                brush.Dispose();
                place.WordI++;
            }
            else
            {
                Pen pen = new Pen(color);
                g.DrawPolygon(pen, points);
                pen.Dispose();
            }

            // The region is invalidated with Invalidate here, where the other drawing helpers call
            // FixedInvalidate.
            form.Invalidate(rect);
            return place;
        }

        /// <summary>
        /// Clears a rectangle of the foreground layer by filling it with foreBrush, the same brush
        /// that filled the layer when it was created.
        /// </summary>
        private Place Erase(CEnhancedForm form, Place place, ref Locals locals)
        {
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X2 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y2 = (int)rr.vDouble;

            // Both corners are inclusive; (0,0) to (9,9) clears a 10 by 10 area, and the repaint
            // region then grows to 11 by 11.
            Rectangle rect = new Rectangle(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Abs(X2 - X1) + 1, Math.Abs(Y2 - Y1) + 1);

            // Erase is always just a rect.
            form.foreGraphics.FillRectangle(CRunner.foreBrush, rect);

            rect.Height++;
            rect.Width++;
            form.FixedInvalidate(rect);

            place.WordI++;

            return place;
        }

        /// <summary>
        /// Expects centre X, centre Y, radius and colour, with an optional ",f" to fill. Centre
        /// (50,40) with radius 10 gives the bounding box 40,30 of size 20 by 20, repainted as 21 by
        /// 21.
        /// </summary>
        private Place Circle(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int r = (int)rr.vDouble;

            place.WordI++;
            Color color = CRunner.GetColor(ref place, ref locals);
            Rectangle rect = new Rectangle(X - r, Y - r, 2 * r, 2 * r);

            // After a comma, only the word f draws anything, as a filled ellipse; any other word
            // draws nothing.
            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                string strBoF = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
                if (CRunner.UnfixModuleNames(strBoF) == "f")
                    using (SolidBrush brush = new SolidBrush(color)) g.FillEllipse(brush, X - r, Y - r, 2 * r, 2 * r);
                place.WordI++;
            }
            else
                using (Pen pen = new Pen(color)) g.DrawEllipse(pen, X - r, Y - r, 2 * r, 2 * r);

            rect.Height++;
            rect.Width++;
            form.FixedInvalidate(rect);
            return place;
        }

        /// <summary>
        /// Expects text, size, X1, Y1, X2, Y2 and a colour. The text is wrapped inside the
        /// normalised rectangle, using the form's font name and style.
        /// </summary>
        private Place DrawString(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            string text = rr.vString;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            double size = rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y1 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X2 = (int)rr.vDouble;

            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y2 = (int)rr.vDouble;

            place.WordI++;
            Color color = CRunner.GetColor(ref place, ref locals);
            Rectangle rect = new Rectangle(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Abs(X2 - X1), Math.Abs(Y2 - Y1));

            // The script size is divided by fixY; a size of 18 with fixY 2 gives a 9-point font.
            using (Font font = new Font(form.Font.Name, (float)(size / CRunner.fixY), form.Font.Style)) using (SolidBrush brush = new SolidBrush(color)) g.DrawString(text, font, brush, rect);
            rect.Height++;
            rect.Width++;
            form.FixedInvalidate(rect);

            place.WordI++;

            return place;
        }

        /// <summary>
        /// Expects an image string, X and Y, and optionally a second corner. With the second corner
        /// the whole bitmap is stretched into the rectangle; without it the bitmap is drawn at its
        /// own size.
        /// </summary>
        private Place DrawImage(CEnhancedForm form, Graphics g, Place place, ref Locals locals)
        {
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;
            string strImage = rr.vString;
            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int X1 = (int)rr.vDouble;
            place.WordI++;
            rr = CRunner.RunCode(place, false, true, ref locals);
            place = rr.place;
            int Y1 = (int)rr.vDouble;
            // BitmapFromString converts the image string before the optional corner is read.
            Bitmap bitmapFromString = CRunner.BitmapFromString(strImage);
            Rectangle rect;

            if (CRunner.nextWord(true, ref place).Value == ",")
            {
                // This will draw the picture, and resize it if it is not the same size.
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                int X2 = (int)rr.vDouble;
                place.WordI++;
                rr = CRunner.RunCode(place, false, true, ref locals);
                place = rr.place;
                int Y2 = (int)rr.vDouble;
                rect = new Rectangle(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Abs(X2 - X1), Math.Abs(Y2 - Y1));
                g.DrawImage(bitmapFromString, rect, new Rectangle(0, 0, bitmapFromString.Width, bitmapFromString.Height), GraphicsUnit.Pixel);
                place.WordI++;
            }
            else
            {
                // This will just draw the picture without resizing.
                rect = new Rectangle(X1, Y1, bitmapFromString.Width, bitmapFromString.Height);
                g.DrawImage(bitmapFromString, X1, Y1,
                    new Rectangle(0, 0, bitmapFromString.Width, bitmapFromString.Height), GraphicsUnit.Pixel);
            }

            rect.Height++;
            rect.Width++;
            form.FixedInvalidate(rect);

            return place;
        }

        /// <summary>
        /// Creates a hidden form from a name and title expression. The name is lowercased before it
        /// becomes the htControls key and form.name, and that same lowercased name prefixes the
        /// event sub names.
        /// </summary>
        public MethodReturn addForm(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rrFormName = CRunner.RunCode(place, true, true, ref locals);
            place = rrFormName.place;
            string sFormName = rrFormName.vString.ToLower(CRunner.cul);

            place.WordI++;
            RunReturn rrFormTitle = CRunner.RunCode(place, true, true, ref locals);
            place = rrFormTitle.place;
            string sFormTitle = rrFormTitle.vString;

            // Color.FromArgb(-1) is opaque white, the default background for forms created from
            // script.
            Color cFormColor = Color.FromArgb(-1);
            place.WordI++;
            CEnhancedForm frmForm = new CEnhancedForm();
            frmForm.Visible = false;
            CRunner.htControls.Add(sFormName, new WrapControl(frmForm, this));
            frmForm.name = sFormName;
            frmForm.Text = sFormTitle;
            frmForm.BackColor = cFormColor;
            frmForm.graphics.FillRectangle(new SolidBrush(frmForm.BackColor), 0, 0, frmForm.Width, frmForm.Height);
            frmForm.Refresh();
            // Event handlers are attached now only for subs that already exist; AddRunTimeEvent
            // can add them later.
            AddEvents(frmForm);
            return new MethodReturn(place);
        }

        /// <summary>
        /// The mouse handlers pass the pointer position as strings, followed by the form name, to
        /// the sub named after the form and event.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
        {
            CEnhancedForm frmForm = (CEnhancedForm)sender;
            Sub subToRun = CRunner.htSubs[frmForm.name + "_mousedown"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), frmForm.name), subToRun);
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            CEnhancedForm frmForm = (CEnhancedForm)sender;
            Sub subToRun = CRunner.htSubs[frmForm.name + "_mousemove"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), frmForm.name), subToRun);
        }

        private void MouseUp(object sender, MouseEventArgs e)
        {
            CEnhancedForm frmForm = (CEnhancedForm)sender;
            Sub subToRun = CRunner.htSubs[frmForm.name + "_mouseup"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(e.X.ToString(CRunner.cul), e.Y.ToString(CRunner.cul), frmForm.name), subToRun);
        }

        private void Show(CEnhancedForm form)
        {
            Sub subToRun = CRunner.htSubs[form.name + "_show"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(form.name), subToRun);
        }

        /// <summary>
        /// Clearing cancelClose before the sub runs means a cancel from an earlier close never
        /// carries over.
        /// </summary>
        private void Close(CEnhancedForm form)
        {
            form.cancelClose = false;
            Sub subToRun = CRunner.htSubs[form.name + "_close"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(form.name), subToRun);
        }

        /// <summary>
        /// The keypress sub receives the numeric KeyCode value, so the A key arrives as "65".
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            CEnhancedForm frmForm = (CEnhancedForm)sender;
            Sub subToRun = CRunner.htSubs[frmForm.name + "_keypress"];
            CRunner.StartSub(subToRun.place, subToRun.createVarsForEvent(((int)e.KeyCode).ToString(CRunner.cul), frmForm.name), subToRun);
        }

        /// <summary>
        /// Each handler is attached only when a sub with the matching suffix exists, so forms
        /// without event subs raise no script calls.
        /// </summary>
        private void AddEvents(CEnhancedForm form)
        {
            if (CRunner.htSubs.ContainsKey(form.name + "_mousedown"))
                form.MouseDown += new MouseEventHandler(MouseDown);

            if (CRunner.htSubs.ContainsKey(form.name + "_mousemove"))
                form.MouseMove += new MouseEventHandler(MouseMove);

            if (CRunner.htSubs.ContainsKey(form.name + "_mouseup"))
                form.MouseUp += new MouseEventHandler(MouseUp);

            if (CRunner.htSubs.ContainsKey(form.name + "_keypress"))
                form.KeyDown += new KeyEventHandler(KeyDown);
        }

        /// <summary>
        /// Attaches one handler by event name, and unknown names are ignored. Calling it twice for
        /// the same event adds a second subscription, so the sub would then run twice per event.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedForm frmForm = (CEnhancedForm)sender;
            switch (eventName)
            {
            case "mousedown":
                frmForm.MouseDown += new MouseEventHandler(MouseDown);
                break;
            case "mousemove":
                frmForm.MouseMove += new MouseEventHandler(MouseMove);
                break;
            case "mouseup":
                frmForm.MouseUp += new MouseEventHandler(MouseUp);
                break;
            case "keypress":
                frmForm.KeyDown += new KeyEventHandler(KeyDown);
                break;
            }
        }

        /// <summary>
        /// Builds a form from a designer definition string. Name, title, image file and colour come
        /// from CBuildDesigner.FormGetProperties, and the image is loaded only when the file name
        /// is not empty.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedForm frmForm = new CEnhancedForm();
            string sFormName;
            string sFormTitle;
            string strImage;
            Color cWindowColor;
            CBuildDesigner.FormGetProperties(s, out sFormName, out sFormTitle, out strImage, out cWindowColor);

            frmForm.name = sFormName.ToLower(CRunner.cul);
            frmForm.Text = sFormTitle;
            frmForm.BackColor = cWindowColor;
            frmForm.Visible = false;
            CRunner.htControls.Add(frmForm.name, new WrapControl(frmForm, this));
            frmForm.graphics.FillRectangle(new SolidBrush(frmForm.BackColor), 0, 0, frmForm.Width, frmForm.Height);
            if (strImage.Length > 0)
                LoadPicture(frmForm, strImage);

            frmForm.Refresh();
            AddEvents(frmForm);
        }

        /// <summary>
        /// Handles Closing for every shown form. For the main form it runs the close sub unless
        /// quitting, honours cancelClose, and otherwise calls CloseProgram. Once the quit flag is
        /// set the window is allowed to close. Other forms run their close sub and are then hidden
        /// rather than closed, keeping their drawing surfaces for the next Show.
        /// </summary>
        public void HideForm(object sender, CancelEventArgs e)
        {
            if (object.ReferenceEquals(sender, CRunner.mainForm))
            {
                if (!CRunner.blnQuitFlag)
                {
                    if (CRunner.htSubs.ContainsKey(CRunner.mainForm.name + "_close"))
                        Close(CRunner.mainForm);

                    // The quit flag is checked again because the close sub itself may set it, and
                    // a cancel request is then ignored.
                    if (!CRunner.blnQuitFlag && CRunner.mainForm.cancelClose)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if (!object.ReferenceEquals(CRunner.mainForm, null))
                    CRunner.CloseProgram();
            }

            // Returning without setting Cancel lets the window really close.
            if (CRunner.blnQuitFlag)
                return;

            CEnhancedForm frm = (CEnhancedForm)sender;
            if (CRunner.htSubs.ContainsKey(frm.name + "_close"))
                Close(frm);

            if (frm.cancelClose)
            {
                e.Cancel = true;
                return;
            }

            // Cancelling and hiding keeps the form object alive in htControls, so the script can
            // show it again.
            e.Cancel = true;
            frm.Hide();
        }

        /// <summary>
        /// Loads an image file relative to b4pDir and stretches it over destRect. Disposing it
        /// releases the file, and any load or draw failure is swallowed, leaving the form as it
        /// was.
        /// </summary>
        private void LoadPicture(CEnhancedForm frm, string file)
		{
            try
            {
                Bitmap pic = new Bitmap(Path.Combine(CRunner.b4pDir, file));
                Rectangle rect = new Rectangle(0, 0, pic.Width, pic.Height);
                frm.graphics.DrawImage(pic, frm.destRect, rect, GraphicsUnit.Pixel);
                pic.Dispose();
            }
            catch
            { }
		}

        /// <summary>
        /// Draws a bitmap the caller already holds over destRect. Unlike the file overload it
        /// neither disposes the bitmap nor catches errors.
        /// </summary>
        private void LoadPicture(CEnhancedForm frm, Bitmap bitmap)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            frm.graphics.DrawImage(bitmap, frm.destRect, rect, GraphicsUnit.Pixel);
        }
    }
}
