/*
 * Places scripted picture boxes (CEnhancedImage) on forms and drives them at run time. addImage
 * builds one from a script call and ShortAdd from designer text; both register it in
 * CRunner.htControls, add it to its parent form's Controls, and hook up Click when a matching sub
 * exists. Property handles loadpicture, image and mode itself. Other names listed in
 * CRunner.htSharedProperties go to CRunner.SharedProperties. LoadPicture keeps SizeMode in step
 * with imageMode and loads picFile, so it is called after either of them changes.
 */
using System;
using System.Windows.Forms;
using Dbasic.Controls;
using Dbasic.Other;
using System.Drawing;
using Dbasic.EnhancedControls;

namespace Dbasic.Controls
{
    public class CImage : CControls
    {
        public CImage(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// The lookup assumes the image was registered by addImage or ShortAdd; each branch returns
        /// the place after the words it consumed.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            CEnhancedImage img = (CEnhancedImage)((WrapControl)CRunner.htControls[name]).control;

            place.WordI++;
            string propOrFunc = CRunner.nextWord(true, ref place).Value;

            if (assign)
                place.WordI++;

            switch (propOrFunc)
            {
                case "loadpicture":
                    // loadpicture evaluates a file string, stores it in picFile and reloads, which
                    // also reapplies the size mode.
                    RunReturn r = CRunner.RunCode(place, true, true, ref locals);
                    place = r.place;
                    img.picFile = r.vString;
                    LoadPicture(img);                    
                    place.WordI++;
                    return new MethodReturn(place);
                case "image":
                    if (assign)
                    {
                        r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        img.picFile = r.vString;

                        // An empty string clears the shown image; picFile is set to empty too, so
                        // a later mode change reloads nothing.
                        if (r.vString.Length == 0)
                        { //set image to null
                            img.Image = null;
                        } 
                        else                        
                            LoadPicture(img);
                        
                        return new MethodReturn(place);
                    }
                    else
                    {
                        // Reading hands the image over through CRunner.returnObject and returns a
                        // marker string built from the name, e.g. "~logo." for an image named
                        // logo.
                        CRunner.returnObject = img.ReturnImage;
                        return new MethodReturn(place, "~" + img.name + ".", 0);
                    }
                case "mode":
                    if (assign)
                    {
                        r = CRunner.RunCode(place, true, true, ref locals);
                        place = r.place;
                        // The mode is stored as given; LoadPicture compares it lowercased and
                        // treats unknown text as Normal. The reload also reapplies the file when
                        // picFile is set.
                        img.imageMode = r.vString;
                        LoadPicture(img);
                        return new MethodReturn(place);
                    }
                    else
                    {
                        return new MethodReturn(place, img.imageMode, 0);
                    }
            }
            // Names not handled above fall back to properties shared by all controls; anything
            // else returns the place with no value.
            if (CRunner.htSharedProperties.Contains(propOrFunc))
            {
                return CRunner.SharedProperties(img, propOrFunc, ref place, assign, ref locals);
            }
            
            return new MethodReturn(place);
        }

        /// <summary>
        /// create a new image and add it to runtime
        /// </summary>
        public MethodReturn addImage(Place place, ref Locals locals)
        {
            CEnhancedImage img;
            RunReturn r;
            string parentFormName;
            string imageName;
            int left;
            int top;
            int width;
            int height;
            // Beige is the fixed back color for images created from script.
            Color back = Color.Beige;

            place.WordI++;

            Word parentFormNameWord = CRunner.nextWord(false, ref place);
            // If the first argument is a word flagged CConstants.Immediate that already names a
            // registered control, that word is taken as the form name. Otherwise the argument is
            // evaluated as a string expression. Either way the name is lowercased.
            if ((parentFormNameWord.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(parentFormNameWord.Value.ToLower(CRunner.cul)))
            {
                parentFormName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                r = CRunner.RunCode(place, true, true, ref locals);
                place = r.place;
                parentFormName = r.vString.ToLower(CRunner.cul);
            }
            // Each WordI++ steps over the word between arguments. The arguments are name, then
            // left, top, width and height, which are numeric and truncated to int.
            place.WordI++;
            r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            imageName = r.vString.ToLower(CRunner.cul);

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            left = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            top = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            width = (int)r.vDouble;

            place.WordI++;
            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            height = (int)r.vDouble;

            // Steps over the word that ends the argument list.
            place.WordI++;

            img = new CEnhancedImage();
            img.name = imageName;
            img.Left = left;
            img.Top = top;
            img.Height = height;
            img.Width = width;
            img.BackColor = back;
            img.Visible = true;

            // The parent form must already be registered; it is looked up before the image itself
            // is registered.
            Control parentForm = (Control)((WrapControl)CRunner.htControls[parentFormName]).control;
            // Registered before being parented, so a duplicate name leaves nothing on the form.
            CRunner.htControls.Add(imageName, new WrapControl(img, this));
            parentForm.Controls.Add(img);

            AddEvents(img);
            return new MethodReturn(place);
        }

        private void AddEvents(CEnhancedImage img)
        {
            // Click is wired only when a sub named after the image exists, e.g. "logo_click" for
            // an image named logo.
            if (CRunner.htSubs.ContainsKey(img.name + "_click"))
                img.Click += new EventHandler(this.Click);
        }

        /// <summary>
        /// will add and event for an control after an new control is created
        /// </summary>
        /// <param name="sender">control</param>
        /// <param name="eventName">event</param>
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedImage  img = (CEnhancedImage)sender;

            // Only "click" is recognized; other event names are ignored.
            switch(eventName)
            {
                case "click":
                    img.Click += new System.EventHandler(this.Click);

                    return;
            }
        }

        /// <summary>
        /// click happened
        /// </summary>
        private void Click(Object sender, EventArgs e)
        {
            CEnhancedImage img = (CEnhancedImage)sender;

            // The sub is looked up each time the event fires, and the image name is passed to
            // createVarsForEvent to build its arguments.
            Sub subClicked = CRunner.htSubs[img.name + "_click"];
            CRunner.StartSub(subClicked.place, subClicked.createVarsForEvent(new string[] { img.name }), subClicked);
        }

        public override void ShortAdd(string s)
        {
            CEnhancedImage img = new CEnhancedImage();
            int left;
            int top;
            int width;
            int height;
            string formName;
            string imageName;
            Color back;
            bool enabled;
            bool visible;
            string mode;
            string pic = "";

            CBuildDesigner.ImageGetProperties(s, out formName, out imageName, out left, out top, out width, out  height, out mode, out pic, out back, out enabled, out visible);

            img.name = imageName.ToLower(CRunner.cul);
            img.Left = left;
            img.Top = top;
            img.Width = width;
            img.Height = height;
            img.imageMode = mode;
            img.BackColor = back;
            img.Enabled = enabled;
            img.Visible = visible;
            img.picFile = pic;
            
            // Without a picture LoadPicture is not called, so SizeMode keeps its default whatever
            // the mode says.
            if(pic.Length > 0)
                this.LoadPicture(img);

            // Here the control is registered before its parent is looked up, unlike addImage.
            CRunner.htControls.Add(img.name, new WrapControl(img, this));
            Control parentForm = (Control)((WrapControl)CRunner.htControls[formName]).control;
            parentForm.Controls.Add(img);
            AddEvents(img);
        }

        private void LoadPicture(CEnhancedImage img)
        {
            // Mode names match case-insensitively: "CStretchImage" and "cstretchimage" both
            // stretch.
            switch (img.imageMode.ToLower(CRunner.cul))
            {
                case "cstretchimage":
                    img.SizeMode = PictureBoxSizeMode.StretchImage;
                    break;
                case "ccenterimage":
                    img.SizeMode = PictureBoxSizeMode.CenterImage;
                    break;
                default:
                    img.SizeMode = PictureBoxSizeMode.Normal;
                    break;
            }

            // An empty picFile leaves the current Image untouched.
            if(img.picFile.Length > 0)
                img.Image = CRunner.BitmapFromString(img.picFile);             
        }
    }
}
