/*
 * Gives script code menu items. ShortAdd builds each item from a designer record and places it
 * under a form's main menu or under another item. Property serves the text, enabled, checked and
 * name members. A click handler runs the item's "<name>_click" sub. Items are registered in
 * CRunner.htControls under their lower-cased name, and every later lookup uses that key.
 */
using System;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
namespace Dbasic.Controls
{
    public class CMenu : CControls
    {
        public CMenu(CRunner CRunner):base(CRunner){
		
		}
        /// <summary>
        /// Shared properties are not consulted here, so only the four cases below answer. Any other
        /// member returns the cursor with no value.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
           CEnhancedMenu mnu = (CEnhancedMenu)((WrapControl)CRunner.htControls[name]).control;
            place.WordI++;
            string property = CRunner.nextWord(true, ref place).Value;
            if (assign) place.WordI++;
            switch (property)
            {
                case "text":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                            place = rr.place;
                            mnu.Text = rr.vString;
                            return new MethodReturn(place);
                        }
                        else
                        {
                            return new MethodReturn(place, mnu.Text,0);
                        }
                    }
                case "enabled":
                    {
                        if (assign)
                        {
                            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                            place = rr.place;
                            // Only the exact strings "false", "0", "true" and "1" are accepted.
                            // Values such as "False" or "yes" go to ThrowError as a syntax error.
                            if (rr.vString == "false" || rr.vString == "0")
                            {
                                mnu.Enabled = false;
                            }
                            else if (rr.vString == "true" || rr.vString == "1")
                            {
                                mnu.Enabled = true;
                            }
                            else
                            {
                                CRunner.ThrowError("Syntax error", place.LineI);
                            }
                            return new MethodReturn(place);
                        }
                        else
                        {
                            // Reads back as "true" or "false", because bool's ToString gives
                            // "True" or "False" and the result is lower-cased. This matches what
                            // the setter accepts.
                            return new MethodReturn(place, mnu.Enabled.ToString(CRunner.cul).ToLower(CRunner.cul),0);
                        }
                    }
                case "checked":
                    {
                        if (assign)
                        {
                            // Checked cannot be set on top-level items (whose parent is a
                            // MainMenu) or on items that have child items. This check runs before
                            // the value is evaluated.
                            if (mnu.Parent is MainMenu || mnu.MenuItems.Count > 0)
                            {
                                CRunner.ThrowError("Can't set checked property for main menu items or menus with child menus.",place.LineI);
                            }
                            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
                            place = rr.place;
                            if (rr.vString == "false" || rr.vString == "0")
                            {
                                mnu.Checked = false;
                            }
                            else if (rr.vString == "true" || rr.vString == "1")
                            {
                                mnu.Checked = true;
                            }
                            else
                            {
                                CRunner.ThrowError("Syntax error", place.LineI);
                            }
                            return new MethodReturn(place);
                        }
                        else
                        {
                            return new MethodReturn(place, mnu.Checked.ToString(CRunner.cul).ToLower(CRunner.cul),0);
                        }
                    }
                case "name":
                    // "name" is read-only; the stored name passes through CRunner.UnfixModuleNames
                    // before it is returned.
                    return new MethodReturn(place, CRunner.UnfixModuleNames(mnu.name),0);
            }
            return new MethodReturn(place);
        }
        /// <summary>
        /// Click is wired only when a "&lt;name&gt;_click" sub exists at the time the item is
        /// built. AddRunTimeEvent can attach it later.
        /// </summary>
        void AddEvents(CEnhancedMenu mnu)
        {
            if (CRunner.htSubs.ContainsKey(mnu.name + "_click"))
            {
                mnu.Click += Click;
            }
        }
        public override void AddRunTimeEvent(object sender, string eventName)
        {
            CEnhancedMenu mnu = (CEnhancedMenu)sender;
            switch (eventName)
            {
                case "click":
                    {
                        mnu.Click += new EventHandler(Click);
                        break;
                    }
            }
        }

        private void Click(object sender, EventArgs e)
        {
            CEnhancedMenu mnu = (CEnhancedMenu)sender;
            Sub sb = CRunner.htSubs[mnu.name + "_click"];
            // The sub receives the item name as its only argument.
            CRunner.StartSub(sb.place, sb.createVarsForEvent(new[]  { mnu.name }), sb);
        }

        /// <summary>
        /// The record supplies parent, name, text, enabled and checked. The name is registered
        /// before the parent is fetched from htControls.
        /// </summary>
        public override void ShortAdd(string s)
        {
            CEnhancedMenu mnu = new CEnhancedMenu();
            string name, text, parent;
            bool enabled;
            bool checkd;
            CBuildDesigner.MenuGetProperties(s, out parent, out name, out text, out enabled, out checkd);
            mnu.name = name.ToLower(CRunner.cul);
            mnu.Text = text;
            mnu.Enabled = enabled;
            mnu.Checked = checkd;
            CRunner.htControls.Add(mnu.name, new WrapControl(mnu, this));
            object parentControl = ((WrapControl)CRunner.htControls[parent]).control;
            // A form parent puts the item on the form's main menu bar. Any other parent is cast to
            // a menu item, so the new item becomes one of its sub-items.
            if (parentControl is CEnhancedForm)
            {
                ((CEnhancedForm)parentControl).mainMenu1.MenuItems.Add(mnu);
            }
            else
            {
                ((CEnhancedMenu)parentControl).MenuItems.Add(mnu);
            }
            AddEvents(mnu);
        }

       

    }

}
