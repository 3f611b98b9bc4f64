/*
 * Turns designer text into controls. BuildDesigner finds each entry of the form newline, "add", a
 * type name, "(", arguments and ")@", and hands the argument text to the builder that
 * InternalControls returns for that type name. The static GetProperties methods each split one
 * control's argument string into typed out values. They walk the string with two indexes, i and j,
 * which take turns marking the comma or quote before and after the next field, so fields must come
 * in a fixed order. The fixed offsets of 2 and 3 assume no spaces around separators. Every form,
 * control and menu name gets the static CRunner.currentModule prefix, and numbers are parsed with
 * the CRunner.cul culture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using Dbasic.Other;

namespace Dbasic
{
    public class CBuildDesigner
    {
        private CRunner CRunner;
        public CBuildDesigner(CRunner CRunner)
        {
            this.CRunner = CRunner;
        }

        /// <summary>
        /// Walks s from one "\nadd" entry to the next and returns once no further entry is found.
        /// Example: "...\naddButton(F,b,1,2,3,4)@" gives controlType "Button" and passes
        /// "F,b,1,2,3,4" to that type's ShortAdd. The type name runs up to the first "(", so it
        /// cannot contain one.
        /// </summary>
        public void BuildDesigner(String s)
        {
            int p = 0;
            while (true)
            {
                // Each search starts 12 characters past the previous match, or at index 12 on the
                // first pass, so an entry that begins within those 12 characters is not found.
                p = s.IndexOf("\nadd", p + 12);
                if (p == -1) return;
                int q = s.IndexOf("(", p + 1);
                String controlType = s.Substring(p + ("\nadd").Length, q - p - ("\nadd").Length);
                // The argument text ends at the first ")@" found from 12 characters past the entry
                // start, so a ")" inside a quoted argument does not end the entry unless an "@"
                // follows it. If no ")@" follows, q is -1 and the Substring below throws
                // ArgumentOutOfRangeException.
                q = s.IndexOf(")@", p + 12);
                // The start offset p + 4 + typeLength + 1 skips the newline, "add", the type name
                // and the "(". The length stops just before ")@".
                InternalControls.GetBuilderClass(controlType).Class.ShortAdd(s.Substring(p + controlType.Length + ("\nadd").Length+1, q - p - controlType.Length - ("\nadd").Length-1));
            }
        }

        /// <summary>
        /// Expects exactly six comma-separated fields: form, name, left, top, width and height.
        /// Height runs to the end of the string. Example: "F,L,1,2,3,4" gives FrmName
        /// currentModule+"F", Left 1 and Height 4. A missing comma leaves an index at -1 and makes
        /// Substring throw. Non-numeric text makes int.Parse throw FormatException.
        /// </summary>
        public static void ArrayListGetProperties(String s, out String FrmName, out String Name, out int Left,
            out int Top, out int Width, out int Height)
        {
            int j;

            int i = s.IndexOf(",");
            // The form name gets the module prefix as well, so it matches form names that
            // FormGetProperties builds the same way.
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            // Height has no trailing comma, so it takes everything after the last comma found.
            Height = int.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);

        }

        /// <summary>
        /// Field order: form, name, left, top, width, height, "text", back color, fore color,
        /// enabled, visible and font size. Example: F,b,1,2,3,4,"OK",5,6,7,8,9,10,True,False,9.5
        /// gives Text "OK", BackColor from "5,6,7", ForeColor from "8,9,10", myEnabled true,
        /// myVisible false and FontSize 9.5.
        /// </summary>
        public static void ButtonGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
           out bool myEnabled, out bool myVisible, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            // j is the comma after height, so j+1 is the opening quote and the search from j+2
            // finds the closing quote. The text therefore cannot contain a double quote.
            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            // i+1 is the comma after the closing quote and i+2 starts the color. Three commas are
            // skipped because the color text holds two commas of its own, so the color is three
            // comma-separated parts ending at the third comma.
            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            // The fore color is read the same way: three parts starting just after the back
            // color's closing comma, with i left on the comma that follows it.
            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            // bool.Parse accepts "True" or "False" in any letter case and throws FormatException
            // on any other text.
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));

            // Parsed with CRunner.cul, so the decimal separator must match that culture rather
            // than the device's current one.
            FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);

        }

        /// <summary>
        /// Same layout as ButtonGetProperties, with one extra boolean, the checked state, between
        /// visible and font size.
        /// </summary>
        public static void CheckBoxGetProperties(String s, out String FrmName, out String Name, out int Left,
            out int Top, out int Width, out int Height, out String Text, out Color BackColor,
            out Color ForeColor, out bool myEnabled, out bool myVisible, out bool myChecked, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));
            j = s.IndexOf(",", i + 1);
            // i and j keep alternating: the visible field ended at comma i, so the checked value
            // runs to the next comma j, and the font size takes the rest.
            myChecked = bool.Parse(s.Substring(i + 1, j - i - 1));

            FontSize = float.Parse(s.Substring(j + 1, s.Length - 1 - j), CRunner.cul);

        }

        /// <summary>
        /// Same start as ButtonGetProperties. After visible comes an item count followed by that
        /// many quoted items, then the font size. Example: ...,True,True,2,"a","b",8 gives items
        /// {"a","b"} and FontSize 8.
        /// </summary>
        public static void ComboGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
           out bool myEnabled, out bool myVisible, out String[] items, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));
            j = s.IndexOf(",", i + 1);
            // A count that is negative makes the array allocation throw OverflowException. A count
            // larger than the number of quoted items makes a quote search return -1, and the
            // Substring then throws.
            int count = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);
            items = new String[count];
            if (count > 0)
            {
                for (int x = 0; x <= count - 1; x++)
                {
                    // Each item is located only by its quotes, starting after the previous closing
                    // quote, so the commas between items are skipped and an item cannot contain a
                    // quote.
                    i = s.IndexOf("\"", j + 1);
                    j = s.IndexOf("\"", i + 1);
                    items[x] = s.Substring(i + 1, j - i - 1);
                }
            }
            else j--;

            // The length s.Length-2-j goes to the end of the string from start j+2 in both
            // branches.
            FontSize = float.Parse(s.Substring(j + 2, s.Length - 2 - j), CRunner.cul);

        }

        /// <summary>
        /// Parses the same field sequence as ButtonGetProperties: geometry, quoted text, two
        /// three-part colors, enabled, visible and font size.
        /// </summary>
        public static void DateTimeGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
           out bool myEnabled, out bool myVisible, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            // The opening quote sits at j+1, so the text starts at j+2, and its closing quote ends
            // it.
            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));

            FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);

        }
        /// <summary>
        /// A form record has no parent form: name, "text", "picture file" and back color. Example:
        /// Main,"Title","bg.bmp",1,2,3 gives Name currentModule+"Main", Text "Title", PicFile
        /// "bg.bmp" and a color from "1,2,3".
        /// </summary>
        public static void FormGetProperties(String s, out String Name, out String Text, out String PicFile, out Color BackColor)
        {
            int i;

            i = s.IndexOf(",");
            Name = CRunner.currentModule + s.Substring(0, i);

            int j = s.IndexOf("\"", i + 2);

            Text = s.Substring(i + 2, j - i - 2);
            // j is the text's closing quote. j+1 is a comma, j+2 the picture file's opening quote,
            // and j+3 its first character.
            i = s.IndexOf("\"", j + 3);

            PicFile = s.Substring(j + 3, i - j - 3);

            // The color is not bounded by commas here. It takes everything after the quote and
            // comma, so any fields placed after it would end up in the color text.
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, s.Length - i - 2));
        }
        /// <summary>
        /// After the geometry come a quoted image mode, a quoted picture file, a three-part back
        /// color, enabled and visible, with visible running to the end. There is no text, fore
        /// color or font size.
        /// </summary>
        public static void ImageGetProperties(String s, out String FrmName, out String Name, out int Left,
            out int Top, out int Width, out int Height, out String imageMode, out String picFile, out Color BackColor, out bool myEnabled, out bool myVisible)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            imageMode = s.Substring(j + 2, i - j - 2);
            // i is the mode's closing quote, so i+3 skips the quote, comma and opening quote of
            // the file name.
            j = s.IndexOf("\"", i + 3);

            picFile = s.Substring(i + 3, j - i - 3);

            // j is the file name's closing quote and j+2 starts the color. The three comma
            // searches stop at the comma ending the color.
            i = s.IndexOf(",", j + 2);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            BackColor = CRunner.getColorFromString(s.Substring(j + 2, i - j - 2));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));

            // visible is the last field, so it takes the rest of the string after the enabled
            // comma.
            myVisible = bool.Parse(s.Substring(j + 1, s.Length - 1 - j));


        }

        /// <summary>
        /// Same as ButtonGetProperties up to the fore color. Then come a quoted image mode, a
        /// quoted picture file, transparent, enabled, visible and font size.
        /// </summary>
        public static void ImageButtonGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor, out String ImageMode,
           out String picFile, out bool transparent, out bool myEnabled, out bool myVisible, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            // i is the comma ending the fore color, so i+1 is the mode's opening quote, and the
            // mode text starts at i+2.
            j = s.IndexOf("\"", i + 2);
            ImageMode = s.Substring(i + 2, j - i - 2);
            i = s.IndexOf("\"", j + 3);

            picFile = s.Substring(j + 3, i - j - 3);

            // After the file's closing quote at i, i+1 is a comma and the transparent flag starts
            // at i+2.
            j = s.IndexOf(",", i + 2);
            transparent = bool.Parse(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            myEnabled = bool.Parse(s.Substring(j + 1, i - j - 1));
            j = s.IndexOf(",", i + 1);
            myVisible = bool.Parse(s.Substring(i + 1, j - i - 1));

            FontSize = float.Parse(s.Substring(j + 1, s.Length - 1 - j), CRunner.cul);


        }

        /// <summary>
        /// Reads geometry and, optionally, an image count followed by that many quoted file names.
        /// Example: F,il,1,2,3,4,2,"a.bmp","b.bmp" gives Images {"a.bmp","b.bmp"}.
        /// </summary>
        public static void ImageListGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String[] Images)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            // No comma after the width means height is the last field, so the list is empty rather
            // than read from the string.
            if (j == -1)
            {
                Height = int.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);
                Images = new String[0];
                return;
            }

            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);
            // A count of 0 still needs a comma after it. Without one, i is -1 and this Substring
            // throws.
            int count = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);

            Images = new String[count];
            // Moves i from the comma after the count onto the first opening quote, so the search
            // from i+1 finds the matching closing quote.
            i++;
            for (int x = 0; x < count; x++)
            {
                j = s.IndexOf("\"", i + 1);
                Images[x] = s.Substring(i + 1, j - i - 1);
                // j+2 skips the closing quote and the separating comma to the next opening quote.
                // File names are bounded only by quotes, so they may contain commas but not
                // quotes.
                i = j + 2;
            }





        }
        /// <summary>
        /// Same as ButtonGetProperties, plus an optional trailing Transparent flag after the font
        /// size.
        /// </summary>
        public static void LabelGetProperties(String s, out String FrmName, out String Name, out int Left,
            out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
            out bool myEnabled, out bool myVisible, out float FontSize, out bool Transparent)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));



            j = s.IndexOf(",", i + 1);
            // No comma after the font size means an older-style record without the transparency
            // field. Transparent then defaults to false, and the font size runs to the end.
            if (j == -1)
            {
                FontSize = float.Parse(s.Substring(i + 1, s.Length - i - 1), CRunner.cul);
                Transparent = false;
                return;
            }
            FontSize = float.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);
            // With the flag present, the font size ends at that comma, and bool.Parse reads the
            // remaining text.
            Transparent = bool.Parse(s.Substring(j + 1, s.Length - j - 1));
        }
        /// <summary>
        /// Same layout as ComboGetProperties: geometry, text, colors, enabled, visible, item count,
        /// quoted items and font size.
        /// </summary>
        public static void ListBoxGetProperties(String s, out String FrmName, out String Name, out int Left,
         out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
         out bool myEnabled, out bool myVisible, out String[] items, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));
            j = s.IndexOf(",", i + 1);
            // The count decides how many quoted items follow. The zero case below relies on j
            // still being the comma after the count.
            int count = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);
            items = new String[count];
            if (count > 0)
            {
                for (int x = 0; x <= count - 1; x++)
                {
                    i = s.IndexOf("\"", j + 1);
                    j = s.IndexOf("\"", i + 1);
                    items[x] = s.Substring(i + 1, j - i - 1);
                }
            }
            else j--;

            FontSize = float.Parse(s.Substring(j + 2, s.Length - 2 - j), CRunner.cul);

        }
        /// <summary>
        /// A menu record: parent, name, "text", enabled and checked. Example:
        /// Main,mnu,"File",True,False gives Text "File", myEnabled true and myChecked false. The
        /// parent also gets the module prefix, so it has to name something built with the same
        /// prefix.
        /// </summary>
        public static void MenuGetProperties(String s, out String parent, out String Name, out String Text, out bool myEnabled, out bool myChecked)
        {
            int j;

            int i = s.IndexOf(",");
            parent = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);

            i = s.IndexOf("\"", j + 2);
            // The text starts at j+2, after the comma and opening quote, and ends at the next
            // quote.
            Text = s.Substring(j + 2, i - j - 2);
            j = s.IndexOf(",", i + 2);
            // i is the closing quote and i+1 a comma, so enabled starts at i+2.
            myEnabled = bool.Parse(s.Substring(i + 2, j - i - 2));
            myChecked = bool.Parse(s.Substring(j + 1, s.Length - j - 1));
        }
        /// <summary>
        /// No height and no text: form, name, left, top, width, value, maximum, a three-part back
        /// color, enabled and visible. Example: F,n,1,2,3,5,10,7,8,9,True,True gives Value 5,
        /// Maximum 10 and a color from "7,8,9".
        /// </summary>
        public static void NumUpDownGetProperties(String s, out String FrmName, out String Name, out int Left, out int Top, out int Width, out int Value, out int Maximum, out Color BackColor, out bool myEnabled, out bool myVisible)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);

            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);

            j = s.IndexOf(",", i + 1);
            Value = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Maximum = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);

            // i is the comma after the maximum. Three comma searches find the comma that ends the
            // color, which starts at i+1.
            j = s.IndexOf(",", i + 1);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);

            BackColor = CRunner.getColorFromString(s.Substring(i + 1, j - i - 1));

            i = s.IndexOf(",", j + 1);
            myEnabled = bool.Parse(s.Substring(j + 1, i - j - 1));
            myVisible = bool.Parse(s.Substring(i + 1, s.Length - 1 - i));

        }

        /// <summary>
        /// The filter is the rest of the string after the top value, copied as is. It may therefore
        /// contain commas, and it is not stripped of quotes.
        /// </summary>
        public static void OpenDialogGetProperties(String s, out String FrmName, out String Name, out int Left, out int Top, out String Filter)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);

            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            Filter = s.Substring(j + 1, s.Length - j - 1);

        }
        /// <summary>
        /// A panel has no text or fore color. The three-part back color follows the height
        /// directly, then enabled and visible.
        /// </summary>
        public static void PanelGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out Color BackColor, out bool myEnabled, out bool myVisible)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            // j is the comma after the height. The third comma found from there ends the color
            // text.
            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);


            BackColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            myVisible = bool.Parse(s.Substring(j + 1, s.Length - 1 - j));

        }

        /// <summary>
        /// Same layout as CheckBoxGetProperties: geometry, text, two colors, enabled, visible,
        /// checked and font size.
        /// </summary>
        public static void RadioBtnGetProperties(String s, out String FrmName, out String Name, out int Left,
           out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
           out bool myEnabled, out bool myVisible, out bool myChecked, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));
            j = s.IndexOf(",", i + 1);
            // The checked field ends at comma j, and everything after it is the font size.
            myChecked = bool.Parse(s.Substring(i + 1, j - i - 1));

            FontSize = float.Parse(s.Substring(j + 1, s.Length - 1 - j), CRunner.cul);

        }
        /// <summary>
        /// Same shape as OpenDialogGetProperties. The filter is the unparsed rest of the string
        /// after the top value.
        /// </summary>
        public static void SaveDialogGetProperties(String s, out String FrmName, out String Name, out int Left, out int Top, out String Filter)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);

            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            Filter = s.Substring(j + 1, s.Length - j - 1);

        }

        /// <summary>
        /// Same as ButtonGetProperties, with a multiline flag between visible and font size.
        /// </summary>
        public static void TextBoxGetProperties(String s, out String FrmName, out String Name, out int Left,
        out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
        out bool myEnabled, out bool myVisible, out bool MultiLine, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            // The multiline flag ends at the comma before the font size, which then runs to the
            // end of the string.
            MultiLine = bool.Parse(s.Substring(i + 1, j - i - 1));

            FontSize = float.Parse(s.Substring(j + 1, s.Length - 1 - j), CRunner.cul);

        }

        /// <summary>
        /// Reads the same sequence as ButtonGetProperties: form, name, geometry, quoted text, two
        /// three-part colors, enabled, visible and font size.
        /// </summary>
        public static void TableGetProperties(String s, out String FrmName, out String Name, out int Left,
        out int Top, out int Width, out int Height, out String Text, out Color BackColor, out Color ForeColor,
        out bool myEnabled, out bool myVisible, out float FontSize)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            i = s.IndexOf(",", j + 1);

            Width = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Height = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            // The quoted text starts two characters after the height's closing comma, so no space
            // may follow that comma.
            i = s.IndexOf("\"", j + 2);

            Text = s.Substring(j + 2, i - j - 2);

            j = s.IndexOf(",", i + 2);
            j = s.IndexOf(",", j + 1);
            j = s.IndexOf(",", j + 1);
            BackColor = CRunner.getColorFromString(s.Substring(i + 2, j - i - 2));

            i = s.IndexOf(",", j + 1);
            i = s.IndexOf(",", i + 1);
            i = s.IndexOf(",", i + 1);
            ForeColor = CRunner.getColorFromString(s.Substring(j + 1, i - j - 1));

            j = s.IndexOf(",", i + 1);
            myEnabled = bool.Parse(s.Substring(i + 1, j - i - 1));
            i = s.IndexOf(",", j + 1);
            myVisible = bool.Parse(s.Substring(j + 1, i - j - 1));

            FontSize = float.Parse(s.Substring(i + 1, s.Length - 1 - i), CRunner.cul);

        }


        /// <summary>
        /// A timer record carries a position but no size: form, name, left, top and interval.
        /// </summary>
        public static void TimerGetProperties(String s, out String FrmName, out String Name,
            out int Left, out int Top, out String Interval)
        {
            int j;

            int i = s.IndexOf(",");
            FrmName = CRunner.currentModule + s.Substring(0, i);

            j = s.IndexOf(",", i + 1);
            Name = CRunner.currentModule + s.Substring(i + 1, j - i - 1);


            i = s.IndexOf(",", j + 1);

            Left = int.Parse(s.Substring(j + 1, i - j - 1), CRunner.cul);
            j = s.IndexOf(",", i + 1);
            Top = int.Parse(s.Substring(i + 1, j - i - 1), CRunner.cul);

            // The interval is returned as raw text, not parsed as a number, and it takes
            // everything after the top value.
            Interval = s.Substring(j + 1, s.Length - j - 1);

        }



    }



}
