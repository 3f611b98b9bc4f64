/*
 * Builds the two lookup tables used to map keywords to control metadata, and
 * InitializeControlsTypes must run before GetBuilderClass or any read of them. It fills
 * controlClasses with one InternalControl per lowercase keyword. It fills designClasses with the
 * FromString method of each CDesign type, found by reflection over this assembly. GetBuilderClass
 * then accepts four alternative spellings and returns the matching entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dbasic.Controls;

namespace Dbasic.Other
{
    class InternalControls
    {
        /// <summary>
        /// Keyed by lowercase keyword, and rebuilt from an empty dictionary each time
        /// InitializeControlsTypes runs.
        /// </summary>
        public static Dictionary<String, InternalControl> controlClasses;
        //we gonne have little bit more than 20 classes so we don't need the capacity
        public static Dictionary<String, MethodInfo> designClasses;
        public static void InitializeControlsTypes(CRunner CRunner)
        {
            controlClasses = new Dictionary<string, InternalControl>();
            // Resetting the counter first makes controlNum follow the order of the Add calls
            // below. For example, arraylist gets 1, button gets 2, object gets 15 and timer gets
            // 23, each time the table is rebuilt.
            InternalControl.initializedControlNum = 0;
            // Each constructor resolves its parser name at once, so a wrong name throws during
            // initialization. Several keywords share a parser or property list: hashtable and
            // stack reuse ArrayListGetProperties, and panel reuses the button descriptions.
            controlClasses.Add("arraylist"  , new InternalControl(CRunner.CArrayList,   "ArrayList"          , "ArrayListGetProperties"   , 1, Descriptions.alArrayList   , "ArrayList"   ));
            controlClasses.Add("button"     , new InternalControl(CRunner.Cbutton,      "CEnhancedButton"     , "ButtonGetProperties"      , 2, Descriptions.alButton      , "Button"      ));
            controlClasses.Add("calendar"   , new InternalControl(CRunner.CDateTime,    "CEnhancedDateTime"   , "DateTimeGetProperties"    , 2, Descriptions.alDateTime    , "Calendar"    ));
            controlClasses.Add("checkbox"   , new InternalControl(CRunner.CCheckBox,    "CEnhancedCheckBox"   , "CheckBoxGetProperties"    , 2, Descriptions.alRadioBtn    , "CheckBox"    ));
            controlClasses.Add("combobox"   , new InternalControl(CRunner.CCombo,       "CEnhancedCombo"      , "ComboGetProperties"       , 2, Descriptions.alCombo       , "ComboBox"    ));
            controlClasses.Add("form"       , new InternalControl(CRunner.Cform,        "CEnhancedForm"       , "FormGetProperties"        , 1, Descriptions.alForm        , "Form"        ));
            controlClasses.Add("hashtable"  , new InternalControl(CRunner.CHashtable,   "CEnhancedHashtable"  , "ArrayListGetProperties"   , 1, Descriptions.alHashtable   , "Hashtable"   ));
            controlClasses.Add("image"      , new InternalControl(CRunner.CImage,       "CEnhancedImage"      , "ImageGetProperties"       , 2, Descriptions.alImage       , "Image"       ));
            controlClasses.Add("imagebutton", new InternalControl(CRunner.CImageButton, "CEnhancedImageButton", "ImageButtonGetProperties" , 2, Descriptions.alImageButton , "ImageButton" ));
            controlClasses.Add("imagelist"  , new InternalControl(CRunner.CImageList,   "ArrayList"          , "ImageListGetProperties"   , 1, Descriptions.alImageList   , "ImageList"   ));
            controlClasses.Add("label"      , new InternalControl(CRunner.CLabel,       "CEnhancedLabel"      , "LabelGetProperties"       , 2, Descriptions.alLabel       , "Label"       ));
            controlClasses.Add("listbox"    , new InternalControl(CRunner.CListBox,     "CEnhancedListBox"    , "ListBoxGetProperties"       , 2, Descriptions.alCombo       , "ListBox"       ));
            controlClasses.Add("menu"       , new InternalControl(CRunner.CMenu,        "CEnhancedMenu"       , "MenuGetProperties"        , 2, Descriptions.alMenu        , "Menu"        ));
            controlClasses.Add("numupdown"  , new InternalControl(CRunner.CNumUpDown,   "CEnhancedNumUpDown"  , "NumUpDownGetProperties"   , 2, Descriptions.alNumUpDown   , "NumUpDown"   ));
            // This entry has null class, type, parser, properties and label. The null parser name
            // skips the method lookup, so constructing it does not throw.
            controlClasses.Add("object"     , new InternalControl(null,                 null                  , null                       , 1, null                       , null          ));
            controlClasses.Add("opendialog" , new InternalControl(CRunner.COpenDialog,  "OpenFileDialog"      , "OpenDialogGetProperties"  , 2, Descriptions.alOpenDialog  , "OpenDialog"  ));
            controlClasses.Add("panel"      , new InternalControl(CRunner.CPanel,       "CEnhancedPanel"      , "PanelGetProperties"       , 2, Descriptions.alButton      , "Panel"       ));
            controlClasses.Add("radiobtn"   , new InternalControl(CRunner.CRadioBtn,    "CEnhancedRadioBtn"   , "RadioBtnGetProperties"    , 2, Descriptions.alRadioBtn    , "RadioBtn"    ));
            controlClasses.Add("savedialog" , new InternalControl(CRunner.CSaveDialog,  "SaveFileDialog"      , "SaveDialogGetProperties"  , 2, Descriptions.alOpenDialog  , "SaveDialog"  ));
            controlClasses.Add("stack"      , new InternalControl(CRunner.CStack,       "Stack"               , "ArrayListGetProperties"   , 1, Descriptions.alStack       , "Stack"       ));
            controlClasses.Add("table"      , new InternalControl(CRunner.CTable,       "CEnhancedTable"      , "TableGetProperties"       , 2, Descriptions.alTable       , "Table"       ));
            controlClasses.Add("textbox"    , new InternalControl(CRunner.CtextBox,     "CEnhancedTextBox"    , "TextBoxGetProperties"     , 2, Descriptions.alTextBox     , "TextBox"     ));
            controlClasses.Add("timer"      , new InternalControl(CRunner.CTimer,       "CEnhancedTimer"      , "TimerGetProperties"       , 1, Descriptions.alTimer       , "Timer"       ));
            //design classes used by Designer - maps each CDesign type to its FromString method
            designClasses = new Dictionary<string, MethodInfo>();

            MethodInfo met;
            // Each type whose simple name starts with CDesign is registered under the rest of its
            // name in lowercase, so CDesignMenu becomes "menu".
            foreach (Type t in typeof(InternalControls).Assembly.GetTypes())//all types in the assembly
            {
                if (t.Name.StartsWith("CDesign")) //all data classes from Designer
                {
                    // GetMethod returns null when the type has no public FromString, and that null
                    // is stored as is. Two names that match after the prefix and lowercasing would
                    // make Add throw.
                    met = t.GetMethod("FromString");
                    designClasses.Add(t.Name.Substring(7).ToLower(), met);
                }
            }
        }
        //this method is used because of types that are not in controlClasses dictionary (numupdown = num, menu = menuitem, combobox = combo...)
        public static InternalControl GetBuilderClass(string type)
        {
                // Maps the four alternative spellings onto their table keys, so "num" returns the
                // numupdown entry. Any other string is used unchanged, and the lookup is
                // case-sensitive.
                switch (type)
                {
                    case "menuitem":
                        type = "menu";
                        break;
                    case "datetime":
                        type = "calendar";
                        break;
                    case "num":
                        type = "numupdown";
                        break;
                    case "combo":
                        type = "combobox";
                        break;
                    default:
                        break;
                }
                // A key not in the table makes the indexer throw KeyNotFoundException.
                return controlClasses[type];
        }
    }
}
