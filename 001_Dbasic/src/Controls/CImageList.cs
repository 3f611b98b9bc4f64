/*
 * Backs a script image list, which is a plain ArrayList of bitmaps held in CRunner.htControls
 * through a WrapControl. addImageList registers it empty and ShortAdd fills it from the designer's
 * file list. Property appends, inserts, removes or replaces bitmaps loaded with
 * CRunner.BitmapFromString. It also reads the count, a bitmap, its width or height, or a pixel
 * through CRunner.Cform.GetPixel. Index arguments are numeric and truncated to int, and ArrayList
 * throws on an index outside the list.
 */
using System;
using Dbasic.Controls;
using Dbasic.Other;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace Dbasic.Controls
{
    public class CImageList : CControls
    {
        public CImageList(CRunner CRunner)
            : base(CRunner)
        {
        }

        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            ArrayList arrayList = (ArrayList)((WrapControl)CRunner.htControls[name]).control;

            place.WordI++;
            string propOrFunc = CRunner.nextWord(true, ref place).Value;

            if (assign)
                place.WordI++;

            switch (propOrFunc)
            {
                case "add":
                    // add, insert and removeat need the argument list to start at "("; RunCode
                    // begins on that word.
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);

                    RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;

                    place.WordI++;
                    arrayList.Add(CRunner.BitmapFromString(r.vString));
                    return new MethodReturn(place);
                case "insert":
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);

                    r = CRunner.RunCode(place, false, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    // insert takes the index first, then the file. ArrayList.Insert accepts 0
                    // through Count, where Count appends.
                    int index = (int)r.vDouble;

                    r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    arrayList.Insert(index, CRunner.BitmapFromString(r.vString));
                    return new MethodReturn(place);
                case "count":
                    return new MethodReturn(place, arrayList.Count.ToString(CRunner.cul), 0);
                case "removeat":
                    if (CRunner.GetWord(place.LineI, place.WordI).Value != "(")
                        CRunner.ThrowError("Missing \"(\".", place.LineI);

                    r = CRunner.RunCode(place, false, true, ref locals);
                    place = r.place;
                    place.WordI++;
                    // Items after the removed one move down one position.
                    arrayList.RemoveAt((int)r.vDouble);
                    return new MethodReturn(place);
                case "clear":
                    arrayList.Clear();
                    return new MethodReturn(place);
                case "item":
                    if (assign)
                    {
                        // In the assignment form the index expression comes first, then two words
                        // are stepped over before the new file expression. Its bitmap replaces the
                        // one at that index.
                        r = CRunner.RunCode(place, false, true, ref locals);
                        place = r.place;
                        index = (int)r.vDouble;
                        place.WordI++;

                        place.WordI++;
                        r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        arrayList[index] = CRunner.BitmapFromString(r.vString);

                        return new MethodReturn(place);
                    }
                    else
                    {
                        place.WordI++;
                        r = CRunner.RunCode(place, false, true, ref locals);
                        place = r.place;
                        index = (int)r.vDouble;
                        place.WordI++;

                        // Reading hands the bitmap over through CRunner.returnObject and returns a
                        // marker with list name and index, e.g. "~icons.2" for index 2 of a list
                        // named icons.
                        CRunner.returnObject = arrayList[index];
                        return new MethodReturn(place, "~" + name + "." + index.ToString(CRunner.cul), 0);
                    }
                case "pixel":
                    {
                        place.WordI++;
                        // The place stays just after the index expression, so GetPixel reads the
                        // rest of the call itself.
                        r = CRunner.RunCode(place, false, true, ref locals);
                        place = r.place;

                        Bitmap bmp = (Bitmap)arrayList[(int)r.vDouble];
                        return CRunner.Cform.GetPixel(bmp, place, ref locals);
                    }
                case "width":
                    {
                        place.WordI++;
                        r = CRunner.RunCode(place, false, true, ref locals);
                        place = r.place;
                        // Returns the chosen bitmap's size in pixels, formatted with CRunner.cul;
                        // height works the same way.
                        place.WordI++;

                        Bitmap bmp = (Bitmap)arrayList[(int)r.vDouble];
                        return new MethodReturn(place, bmp.Width.ToString(CRunner.cul), 0);
                    }
                case "height":
                    {
                        place.WordI++;
                        r = CRunner.RunCode(place, false, true, ref locals);
                        place = r.place;
                        place.WordI++;

                        Bitmap bmp = (Bitmap)arrayList[(int)r.vDouble];
                        return new MethodReturn(place, bmp.Height.ToString(CRunner.cul), 0);
                    }
            }
            return new MethodReturn(place);
        }

        /// <summary>
        /// Image lists raise no events, so nothing is wired.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string name)
        {
            return;
        }

        public MethodReturn addImageList(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            string name = r.vString.ToLower(CRunner.cul);
            // Steps over the word that ends the argument list.
            place.WordI++;

            ArrayList arrayList = new ArrayList();
            CRunner.htControls.Add(name, new WrapControl(arrayList, this));
            return new MethodReturn(place);
        }

        public override void ShortAdd(string s)
        {
            ArrayList arrayList = new ArrayList();
            int left;
            int top;
            int width;
            int height;
            string formName;
            string controlName;
            string[] images;

            CBuildDesigner.ImageListGetProperties(s, out formName, out controlName, out left, out top, out width, out height, out images);
            // Images load in the designer's order, so index 0 is the first listed file.
            foreach (string imageFile in images)
            {
                arrayList.Add(CRunner.BitmapFromString(imageFile));
            }
            CRunner.htControls.Add(controlName.ToLower(CRunner.cul), new WrapControl(arrayList, this));
        }
    }
}
