/*
 * Builds and serves completion data for a code editor. LoadDesc fills the keyword help table and
 * one member list per control type, and registers each list under a name; LoadKeyboardData fills
 * the character-to-key table that typing depends on. For a code page, RefreshControls scans the
 * page's designer text for add lines and maps every control name to its type's member list, then
 * has RefreshPageCtxtMenus rebuild the page's public and private name menus. Clicking a menu item
 * sends each character of the name through htKeyBoard to TypeKey, which posts it to the editor set
 * by SetForm1. Typing therefore needs LoadKeyboardData and SetForm1 to have run first; the
 * clipboard helpers share no state with the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Dbasic.Other;

namespace Dbasic.Other
{
   /// <summary>
   /// Static tables and helpers for the editor: keyword help texts in htDesc, one member list per
   /// control type, and identifier context menus that type a chosen name into the editor, key by
   /// key, at its caret. It also reads and writes Unicode text on the clipboard. LoadDesc
   /// and LoadKeyboardData each fill the tables with Dictionary.Add, so each may run only once; a
   /// second call throws ArgumentException on the first duplicate key.
   /// </summary>
   class Descriptions
   {
     /// <summary>
     /// Keyword to help text. Every key is lowercase, and a few start with a space (see LoadDesc).
     /// Each value holds one or more lines joined with "\r\n", usually a signature followed by
     /// notes or an example.
     /// </summary>
     public static Dictionary<string,string> htDesc = new Dictionary<string,string>();   
	 /// <summary>
	 /// Each member list holds SProperties built from a display text such as "Text [I/O]" and a
	 /// lowercase key such as "text". One list object can serve several control types:
	 /// RefreshControls gives panels alButton, for example, and LoadDesc copies alButton's entries
	 /// into alLabel.
	 /// </summary>
	 public static List<SProperties> alButton = new List<SProperties>();
	 public static List<SProperties> alTextBox = new List<SProperties>();
     public static List<SProperties> alForm = new List<SProperties>();   
	 public static List<SProperties> alCombo = new List<SProperties>();   
	 public static List<SProperties> alRadioBtn = new List<SProperties>();  
	 public static List<SProperties> alImage = new List<SProperties>(); 
	 public static List<SProperties> alTimer = new List<SProperties>();    
	 public static List<SProperties> alMenu = new List<SProperties>();    
	 public static List<SProperties> alOpenDialog = new List<SProperties>(); 
     public static List<SProperties> alDateTime = new List<SProperties>();
     public static List<SProperties> alNumUpDown= new List<SProperties>();
     public static List<SProperties> alImageList = new List<SProperties>();
     public static List<SProperties> alArrayList = new List<SProperties>();
     public static List<SProperties> alImageButton = new List<SProperties>();
	 public static List<SProperties> alTable = new List<SProperties>();
     /// <summary>
     /// Starts empty. LoadDesc fills it with alButton's entries plus one more, so its contents
     /// depend on alButton being filled first.
     /// </summary>
     public static List<SProperties> alLabel = new List<SProperties>();
	 public static List<SProperties> alHashtable = new List<SProperties>();
	 public static List<SProperties> alStack = new List<SProperties>();

	 /// <summary>
	 /// Keyed by the list object itself. List&lt;T&gt; does not override Equals, so a lookup
	 /// matches only the same instance and never a different list with equal contents. Because
	 /// types share lists, the name found for a panel's list is "albutton".
	 /// </summary>
	 public static Dictionary<List<SProperties>,string> htControlsPropetiesAndNames = new Dictionary<List<SProperties>,string>(); 
	 /// <summary>
	 /// Set through SetForm1. Until it is set, SendKeys and mnuKeys fail on form1.textBox1, and their
	 /// empty catches swallow the error, so characters are silently not typed.
	 /// </summary>
	 private static Form1 form1;
	 /// <summary>
	 /// TypeKey turns this byte into a quote character. It is not a value in htKeyBoard, so the
	 /// menu handlers here never send it.
	 /// </summary>
	 public const byte VK_Q = 0xDE;
	 /// <summary>
	 /// VK_OP and VK_CP have the same values that htKeyBoard stores for '9' and '0'. Without Shift,
	 /// TypeKey types them as those digits; with Shift, it types '(' and ')'. The menu handlers
	 /// send digits without Shift, so they only ever produce the digits.
	 /// </summary>
	 public const byte VK_OP = 0x39;
	 public const byte VK_CP = 0x30;
     /// <summary>
     /// The initial capacity is 26, but LoadKeyboardData adds 37 entries (26 letters, 10 digits and
     /// '_'), so the dictionary grows. Until it is filled, every lookup in the menu handlers throws
     /// KeyNotFoundException, which those handlers do not catch.
     /// </summary>
     private static Dictionary<char, byte> htKeyBoard = new Dictionary<char, byte>(26);

    /// <summary>
    /// Types only the leading name part of the clicked item's text, cut off at the first space or
    /// '(', into the editor one key at a time.
    /// </summary>
    public static void ctxtMenuItemClick(object sender, EventArgs e)
	{
		// Meant only for MenuItem Click events; any other sender type makes this cast throw
		// InvalidCastException.
		MenuItem mni = (MenuItem)sender;
        string txt = mni.Text;
        // Finds the first space or '(' and keeps what comes before it: "Add() [M]" gives 3 and
        // "Add", and "Text [I/O]" gives 4 and "Text". The text must contain one of these two
        // characters, because IndexOfAny otherwise returns -1 and Substring then throws
        // ArgumentOutOfRangeException.
        int index = txt.IndexOfAny(" (".ToCharArray());
        txt = txt.Substring(0, index);
		// Lowercase letters and digits are sent without Shift; every other character is lowercased
		// with CRunner.cul, looked up, and sent with Shift. For "Text", 'T' becomes 't', whose
		// byte 0x54 is typed with Shift as "T", and 'e', 'x' and 't' go through SendKeys as
		// lowercase. A character that is not a key of htKeyBoard throws KeyNotFoundException out
		// of this handler.
		foreach(char c in txt)
        {
            // char.IsNumber is true for the digits, which htKeyBoard maps to their own codes. '_'
            // is neither lower nor a number, so it takes the Shift path with 0x6c, and TypeKey
            // types "_" whether or not Shift is set.
            if(char.IsLower(c) || char.IsNumber(c))
                SendKeys(htKeyBoard[c]);
            else
                mnuKeys(htKeyBoard[c.ToString(CRunner.cul).ToLower(CRunner.cul)[0]]);
        }
    }

	
    /// <summary>
    /// Types the item's whole text, with nothing cut off, using the same per-character mapping as
    /// ctxtMenuItemClick.
    /// </summary>
    public static void pageCtxtMenuItemClick(object sender, EventArgs e)
	{
		MenuItem mni = (MenuItem)sender;
        // The check runs before any key is posted, so a name is either typed in full or not typed
        // at all.
        if(mni.Text.IndexOf('_') > -1)
            return;
        // Example: "button1" sends 'b' through 'n' without Shift as lowercase letters, and '1'
        // passes char.IsNumber, so SendKeys(0x31) types "1". Any character outside htKeyBoard,
        // such as '.' or a space, throws KeyNotFoundException from the lookup.
        foreach(char c in mni.Text)
        {
            if(char.IsLower(c) || char.IsNumber(c))
                SendKeys(htKeyBoard[c]);
            else
                mnuKeys(htKeyBoard[c.ToString(CRunner.cul).ToLower(CRunner.cul)[0]]);
        }
    }


	/// <summary>
	/// Maps each character that the menu handlers can type to the byte that TypeKey decodes back
	/// into text.
	/// </summary>
	public static void LoadKeyboardData()
	{
	   // Each letter maps to the code of its uppercase form. For 'q', 0x51 becomes (char)0x51,
	   // which is "Q", and TypeKey lowercases it to "q" unless Shift is set. Uppercase letters
	   // have no entries of their own: the handlers lowercase them before the lookup and send them
	   // with Shift, which keeps them uppercase.
	   htKeyBoard.Add('q', 0x51);
        htKeyBoard.Add('w', 0x57);
        htKeyBoard.Add('e', 0x45);
        htKeyBoard.Add('r', 0x52);
        htKeyBoard.Add('t', 0x54);
        htKeyBoard.Add('y', 0x59);
        htKeyBoard.Add('u', 0x55);
        htKeyBoard.Add('i', 0x49);
        htKeyBoard.Add('o', 0x4F);
        htKeyBoard.Add('p', 0x50);
        htKeyBoard.Add('a', 0x41);
        htKeyBoard.Add('s', 0x53);
        htKeyBoard.Add('d', 0x44);
        htKeyBoard.Add('f', 0x46);
        htKeyBoard.Add('g', 0x47);
        htKeyBoard.Add('h', 0x48);
        htKeyBoard.Add('j', 0x4A);
        htKeyBoard.Add('k', 0x4B);
        htKeyBoard.Add('l', 0x4C);
        htKeyBoard.Add('z', 0x5A);
        htKeyBoard.Add('x', 0x58);
        htKeyBoard.Add('c', 0x43);
        htKeyBoard.Add('v', 0x56);
        htKeyBoard.Add('b', 0x42);
        htKeyBoard.Add('n', 0x4E);
        htKeyBoard.Add('m', 0x4D);
        // Digits map to their own character codes, which lowercasing leaves unchanged. Both 0x39
        // and 0x30 are also VK_OP and VK_CP, so they type digits only because the handlers send
        // them without Shift.
        htKeyBoard.Add('0', 0x30);
        htKeyBoard.Add('1', 0x31);
        htKeyBoard.Add('2', 0x32);
        htKeyBoard.Add('3', 0x33);
        htKeyBoard.Add('4', 0x34);
        htKeyBoard.Add('5', 0x35);
        htKeyBoard.Add('6', 0x36);
        htKeyBoard.Add('7', 0x37);
        htKeyBoard.Add('8', 0x38);
        htKeyBoard.Add('9', 0x39);
        // TypeKey tests for 0x6c before any Shift branch, so this entry always types "_". Shift
        // makes no difference to it.
        htKeyBoard.Add('_', 0x6c);
	}

   /// <summary>
   /// Must be called before any typing. Until then, form1 is null and both SendKeys and mnuKeys
   /// silently do nothing.
   /// </summary>
   public static void SetForm1(Form1 form1)
   {
      // The parameter has the same name and hides the static field, so the class name is needed
      // here; a bare "form1 = form1" would assign the parameter to itself.
      Descriptions.form1 = form1;
   }

   /// <summary>
   /// Types one unshifted key into form1.textBox1. Unlike mnuKeys, this method never moves focus
   /// itself.
   /// </summary>
   public static void SendKeys(byte c)
   {
      // Any exception, such as a null form1, is swallowed, so a failed key press is silent.
      try
      {
         // Passing false lets TypeKey lowercase a letter code, so 0x45 is typed as "e".
         TypeKey(c, false);
      }
      catch{}
   }

   /// <summary>
   /// Types one key with Shift held, after first focusing form1.textBox1.
   /// </summary>
   public static void mnuKeys(byte b)
   {
      // A null form1 ends up in the empty catch. In that case nothing is typed and no error is
      // reported.
      try
      {
          // Focus runs right away, while TypeKey only queues the character. The box therefore
          // already has focus when the character arrives.
          form1.textBox1.Focus();
          TypeKey(b, true);
      }
      catch{}
   }

   /// <summary>
   /// The key's character replaces the selection of form1.textBox1 and leaves the caret after it:
   /// a letter is lowercase, or uppercase with Shift; a digit is itself, Shift turns VK_OP and VK_CP
   /// into '(' and ')'; VK_Q is '\'' or, with Shift, '"'; 0x6c is '_'. Left and Right only scroll the
   /// caret into view. Like a real key press the character goes through the message queue, so it
   /// lands after the key being handled now, such as the '.' whose KeyPress opened the menu, and
   /// raises the editor's KeyPress before it is typed.
   /// </summary>
   private static void TypeKey(byte b, bool shift)
   {
      // A null form1 throws NullReferenceException here, before anything is queued, and the catch
      // in the caller absorbs it. tb and s are computed now, on the calling thread, and the queued
      // delegate captures them.
      TextBox tb = form1.textBox1;
      string s = ((char)b).ToString();
      // Keys.Left and Keys.Right fit in a byte, so they are compared as bytes. None of
      // htKeyBoard's values equal them, so the menu handlers here never reach this branch.
      if (b == (byte)Keys.Left || b == (byte)Keys.Right)
         s = null;
      else if (b == VK_Q)
         s = shift ? "\"" : "'";
      else if (b == 0x6c)
         s = "_";
      else if (shift && b == VK_OP)
         s = "(";
      else if (shift && b == VK_CP)
         s = ")";
      else if (!shift)
         s = s.ToLower(CRunner.cul);
      // BeginInvoke queues the delegate on the form's UI thread and returns at once, so the try in
      // SendKeys or mnuKeys covers only the work before this point. Delegates queued one after
      // another run in the same order, so "Text" arrives as T, e, x, t. An exception inside the
      // delegate is raised on the UI thread, not in the caller.
      form1.BeginInvoke(new MethodInvoker(delegate
      {
         // A null s comes only from Left or Right, which move nothing and only scroll the box.
         if (s == null)
            tb.ScrollToCaret();
         else
         {
            // As with a real key, the editor's KeyPress (SmartHelp) sees the text before the
            // character, and the character is typed unless a handler took it.
            KeyPressEventArgs e = new KeyPressEventArgs(s[0]);
            // OnKeyPress is protected, so it is reached through reflection with Instance and
            // NonPublic. Invoking it on tb raises tb's KeyPress handlers with e. An exception
            // thrown by a handler comes out wrapped in TargetInvocationException.
            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tb, new object[] { e });
            // Handlers run inside the Invoke call above, so e.Handled already shows their decision
            // when it is read here.
            if (!e.Handled)
               tb.SelectedText = s;
         }
      }));
   }

   /// <summary>
   /// Rebuilds publicCtxtMenu and privateCtxtMenu from the page's name lists. Each menu draws on
   /// four lists, and each is limited to 30 names.
   /// </summary>
   public static void RefreshPageCtxtMenus(CCodePage page)
   {
      // Both menus are cleared first, so a menu left behind by an early return is empty rather
      // than out of date.
      page.publicCtxtMenu.MenuItems.Clear();
      page.privateCtxtMenu.MenuItems.Clear();
      // The capacity of 32 just covers the limit of 30. Names that appear in more than one list
      // are not merged, so they show up twice in the menu.
      ArrayList al = new ArrayList(32);
      foreach(string name in page.intellipromptControls)
            al.Add(name);
      foreach(string name in page.intellipromptPublicGlobals)
            al.Add(name);
      foreach(string name in page.intellipromptObjects)
            al.Add(name);
      foreach(string name in page.intellipromptPublicSubs)
            al.Add(name);
      // With more than 30 names the method returns here, so the public menu stays empty, and so
      // does the private one, because its half of the method never runs. For example, 31 names
      // leave both menus empty.
      if(al.Count > 30)
         return;
      // ArrayList.Sort uses Comparer.Default, which compares the strings culture-sensitively under
      // the current culture.
      al.Sort();

      // Every item uses pageCtxtMenuItemClick, so a click types the full item text and skips names
      // containing '_'.
      MenuItem mnu;
      // Each name gets a new MenuItem whose Text is the name exactly, so a click types it as
      // stored, including its case.
      foreach(string s in al)
      {
        mnu = new MenuItem();
        mnu.Text = s;
        mnu.Click += new EventHandler(Descriptions.pageCtxtMenuItemClick);
        page.publicCtxtMenu.MenuItems.Add(mnu);
      }

      // Clear keeps the list's capacity, so the list is reused for the private menu without
      // reallocating.
      al.Clear();

      // The private menu uses intellipromptGlobals and intellipromptSubs in place of the public
      // lists; controls and objects appear in both menus.
      foreach(string name in page.intellipromptControls)
            al.Add(name);
      foreach(string name in page.intellipromptGlobals)
            al.Add(name);
      foreach(string name in page.intellipromptObjects)
            al.Add(name);
      foreach(string name in page.intellipromptSubs)
            al.Add(name);
      // This limit is checked separately: a private list with more than 30 names leaves the
      // private menu empty while the public menu stays filled.
      if(al.Count > 30)
         return;
      al.Sort();

      foreach(string s in al)
      {
        mnu = new MenuItem();
        mnu.Text = s;
        mnu.Click += new EventHandler(Descriptions.pageCtxtMenuItemClick);
        page.privateCtxtMenu.MenuItems.Add(mnu);
      }
   }

   /// <summary>
   /// Rebuilds page.htIControls and page.intellipromptControls from page.pageDesignText, then
   /// refreshes the page menus. Each control name is mapped to the member list of its type.
   /// </summary>
   public static void RefreshControls(CCodePage page)
   {  
      // The page's own dictionary is cleared in place rather than replaced, so any holder of the
      // same reference sees the new contents. Clearing it also stops names from an earlier run
      // from colliding in ht.Add.
      Dictionary<string,List<SProperties>> ht = page.htIControls;
      ht.Clear();
      // i starts at -1 so that the first search starts at index 0. Only text right after a '\n' is
      // matched, so an add line must follow a line break, and "add" must be lowercase.
      int i=-1,j;
      string ctype;
      // Starts as "????", so an error found before any name is read reports "????" in the message.
      string cname = "????";
      page.intellipromptControls.Clear();

     // The loop ends only at the break when no further "\nadd" is found. A missing '(' or ','
     // makes IndexOf return -1 and Substring throw ArgumentOutOfRangeException; ht.Add throws
     // ArgumentException on a repeated name. The more specific catch has to come first, because
     // ArgumentOutOfRangeException derives from ArgumentException and the compiler rejects the
     // other order.
     try
     {
      while(true)
      {
         // The string overload of IndexOf compares culture-sensitively under the current culture.
         // Each search starts one past the previous match, so i always moves forward.
         i = page.pageDesignText.IndexOf("\nadd",i+1);
         if(i == -1)
            break;
         j = page.pageDesignText.IndexOf("(", i+1);
         
         // i points at '\n', so i+4 skips "\nadd", and the type is the text up to '('. For
         // "\naddbutton(form1,Button1,20,...", the type is "button". It is not lowercased, so only
         // lowercase type names match the cases below.
         ctype = page.pageDesignText.Substring(i+4, j-i-4);         
         if(ctype == "form")
         {
           // For a form, the name is the first argument, between '(' and the next ','.
           // "\naddform(Form1,Text)" gives "form1".
           i = j;
           j = page.pageDesignText.IndexOf(",",i+1);
           cname = page.pageDesignText.Substring(i+1, j-i-1).ToLower(CRunner.cul);
           page.intellipromptControls.Add(cname);
           ht.Add(cname,Descriptions.alForm);
         }
         else
         {
           // For other types, the first argument is skipped and the name is the text between the
           // first and second commas after '('. "\naddbutton(form1,Button1,20,..." gives
           // "button1". The text is kept as it is, apart from lowercasing, so any spaces or quotes
           // inside it stay.
           i = page.pageDesignText.IndexOf(",",j+1);
           j = page.pageDesignText.IndexOf(",",i+1);
           cname = page.pageDesignText.Substring(i+1, j-i-1).ToLower(CRunner.cul);
           // The name is added before the switch, so a type with no case below still appears in
           // the completion names but gets no entry in ht.
           page.intellipromptControls.Add(cname);
            // Several types share one list here: panel uses alButton, listbox uses alCombo,
            // checkbox uses alRadioBtn and savedialog uses alOpenDialog.
            switch(ctype)
            {
               case "button":
               case "panel":   
                   ht.Add(cname,Descriptions.alButton);
                  break;                  
               case "label":
                  ht.Add(cname,Descriptions.alLabel);
                  break;                  
               case "menuitem":
                  ht.Add(cname,Descriptions.alMenu);
                  break;
               case "combo":
               case "listbox":
                  ht.Add(cname,Descriptions.alCombo);
                  break;
               case "textbox":
                  ht.Add(cname,Descriptions.alTextBox);
                  break;
               case "radiobtn":
               case "checkbox":
                  ht.Add(cname,Descriptions.alRadioBtn);
                  break;
               case "image":
                  ht.Add(cname,Descriptions.alImage);
                  break;               
               case "timer":
                  ht.Add(cname,Descriptions.alTimer);
                  break;
              case "opendialog":
              case "savedialog":
                  ht.Add(cname,Descriptions.alOpenDialog);
                  break;
              case "datetime":
                  ht.Add(cname,Descriptions.alDateTime);
                  break;
              case "num":
                  ht.Add(cname,Descriptions.alNumUpDown);
                  break;
              case "imagelist":
                  ht.Add(cname,Descriptions.alImageList);
                  break;
              case "arraylist":
                  ht.Add(cname,Descriptions.alArrayList);
                  break;
              case "imagebutton":
                  ht.Add(cname,Descriptions.alImageButton);
                  break;
			  case "table":
                  ht.Add(cname,Descriptions.alTable);
                  break;
			  case "hashtable":
                  ht.Add(cname,Descriptions.alHashtable);
                  break;
			  case "stack":
                  ht.Add(cname,Descriptions.alStack);
                  break;
			  
            }
         }
      }
        // Runs only when the whole text parses. After an exception the menus are not rebuilt, and
        // ht and intellipromptControls keep whatever was added before the failing line.
        RefreshPageCtxtMenus(page);
     }
       catch(ArgumentOutOfRangeException){Form1.ShowSourceError("Invalid designer line after: " + cname + ".");}
       catch(ArgumentException){Form1.ShowSourceError("Two controls are named with the same name: " + cname + ".");}
   }

   /// <summary>
   /// Fills htDesc first, then each member list, registering each list in
   /// htControlsPropetiesAndNames straight after it is filled.
   /// </summary>
   public static void LoadDesc()
   {
      // The keys " for", " if", " do", " select" and " dim" start with a space, so only a lookup
      // string that includes the space before the word matches them; "for" on its own is not a
      // key.
      htDesc.Add(" for", "FOR variable = double TO double [STEP double]");
      htDesc.Add(" if", "One line: IF condition THEN Do something ELSE Do something else\r\n"
                    +"Multiline: IF condition THEN\r\n"
                    +"Do something\r\n"
                    +"ELSE IF condition THEN...\r\n"
                    +"ELSE ...\r\n"
                    +"END IF");
      htDesc.Add(" do", "DO UNTIL | WHILE ... LOOP\r\n" +
                     "DO ... LOOP UNTIL | WHILE");
      htDesc.Add(" select", "SELECT Value... CASE Value[,Value]... CASE ELSE... END SELECT");
      // The remaining keys are plain lowercase words, and each must be unique because Add throws
      // on a repeated key.
      htDesc.Add("round", "ROUND (double[,Number of digits])\r\n" +
                     "Example: Round(32.467,2) = 32.47");
      htDesc.Add("abs", "ABS (Double)");
      htDesc.Add("sin", "SIN (Radian)");
      htDesc.Add("cos", "COS (Radian)");
      htDesc.Add("tan", "TAN (Radian)");
      htDesc.Add("asin", "ASIN (Double)\r\nReturns angle in radians");
      htDesc.Add("acos", "ACOS (Double)\r\nReturns angle in radians");
      htDesc.Add("atan", "ATAN (Double)\r\nReturns angle in radians");
      htDesc.Add("log", "LOG (Double)\r\nReturns the base 10 logarithm");
      htDesc.Add("ln", "LN (Double)\r\nReturns the base e logarithm");
      htDesc.Add("max", "MAX (Double, Double)");
      htDesc.Add("min", "MIN (Double, Double)");
      htDesc.Add("rnd", "RND (MinValue, MaxValue)\r\nReturns an integer greater or equal to MinValue and smaller than MaxValue.");
      htDesc.Add("int", "INT (Double)");
      // The \" escapes put literal double quotes into the help text that is shown.
      htDesc.Add("msgbox","MSGBOX (String[, Title[, Buttons[, Icons]]])\r\nExample: Msgbox(\"Hello World!!!\",\"My First Program\",cMsgboxYesNo,cMsgboxHand)");
      htDesc.Add(" dim","DIM Variable | Array [,Variable...]\r\nExample: Dim a(20,5,10),b,d(10)\r\nNote: Array index starts from 0 to length-1");
      htDesc.Add("addform","ADDFORM (Form name, Text)\r\nExample: AddForm (\"Form1\",\"Form1\")");
      htDesc.Add("addbutton","ADDBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)\r\nExample: AddButton (\"Form1\",\"Button1\",20,30,60,30,\"ClickMe\")");
      htDesc.Add("addlabel","ADDLABEL (Form | Panel, Name, Left, Top, Width, Height, Text)\r\nExample: AddLabel (\"Form1\",\"Label1\",20,30,60,30,\"Label\")");
      htDesc.Add("addtextbox","ADDTEXTBOX (Form | Panel, Name, Left, Top, Width, Height, Text)\r\nExample: AddTextBox (\"Form1\", \"TextBox1\",40,20,100,25,\"\")");
      htDesc.Add("addcombobox","ADDCOMBOBOX (Form | Panel, Name, Left, Top, Width, Height)\r\nExample: AddComboBox (\"Form1\", \"Combo1\", 60, 20, 100, 20)");
      htDesc.Add("addlistbox","ADDLISTBOX (Form | Panel, Name, Left, Top, Width, Height)\r\nExample: AddListBox (\"Form1\", \"ListBox1\",60, 20, 100, 60)");
      htDesc.Add("addpanel","ADDPANEL (Form, Name, Left, Top, Width, Height)\r\nExample: AddPanel (\"Form1\",\"Panel1\",20,20,100,100)");
      htDesc.Add("addradiobtn","ADDRADIOBTN (Form | Panel, Name, Left, Top, Width, Height,Text)\r\nExample: AddRadioBtn (\"Form1\", \"RadioBtn1\",120,120,40,40,\"Option1\")");
      htDesc.Add("addcheckbox","ADDCHECKBOX (Form | Panel, Name, Left, Top, Width, Height,Text)\r\nExample: AddCheckBox (\"Form1\", \"CheckBox1\",120,120,40,40,\"Option1\")");
      htDesc.Add("addimage","ADDIMAGE (Form | Panel, Name, Left, Top, Width, Height)\r\nExample: AddImage (\"Form1\", \"Image1\", 20, 20, 100, 100)");
      htDesc.Add("addtimer","ADDTIMER (Name)\r\nExample: AddTimer (\"Timer1\")");
      htDesc.Add("addevent","ADDEVENT (Control Name, Event, Sub Name)\r\nExample: AddEvent (\"Button1\",Click, \"DoSomeThing\")");
      htDesc.Add("control","CONTROL (Control Name[,Control Type])\r\nExample: Control (\"Form1\",Form).Show");
      htDesc.Add("line","LINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])");
      htDesc.Add("circle","CIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])");
      htDesc.Add("getpixel","GETPIXEL (X,Y)");
      htDesc.Add("drawstring","DRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))");
      htDesc.Add("drawimage","DRAWIMAGE (Image | File,X1,Y1[,X2,Y2])");
      // "add", "remove", "removeat", "item" and "insert" are also the keys of the matching
      // SProperties in alCombo and alArrayList, and alImageList uses "add", "insert", "item" and
      // "removeat".
      htDesc.Add("add","ADD (Value)");
      htDesc.Add("remove","REMOVE (Value)");
      htDesc.Add("removeat","REMOVEAT (Index)");
      htDesc.Add("item","ITEM (Index)");
      htDesc.Add("insert","INSERT (Index, Value)");
      // The first line of this text is the signature; the next two add conditions, joined with
      // "\r\n".
      htDesc.Add("loadpicture","LOADPICTURE (Image File)\r\nSource code must be saved before using LoadPicture.\r\n" +
                                  "Image Files can be: BMP, GIF, JPEG, PNG or TIFF");
      htDesc.Add("fileput","FILEPUT (ConnectionName, Position, Text - True | False, String | Number)\r\nExample: FilePut (con1, 16, False, 13.25)");
      htDesc.Add("fileget","FILEGET (ConnectionName, Position [,String Length])\r\nex: FileGet (con1, 16)");
      htDesc.Add("filewrite","FILEWRITE (ConnectionName, Value)");
      htDesc.Add("fileread","FILEREAD (ConnectionName)");
      htDesc.Add("filereadtoend","FILEREADTOEND (ConnectionName)");
      htDesc.Add("fileclose","FILECLOSE (ConnectionName)");
      htDesc.Add("fileexist","FILEEXIST (FileName)");
      htDesc.Add("filedel","FILEDEL (FileName)");
      htDesc.Add("filecopy","FILECOPY (Source File, Target File [,OverWrite])\r\nDefault: OverWrite = True.");
      htDesc.Add("filename","FILENAME (FileName)\r\nReturns only the name of the file without the path.\r\n" 
                                 +"Example: name = FileName (openDialog1.File)");
      htDesc.Add("filedirname","FILEDIRNAME (FileName)\r\nReturns only the path without the file name." );
      htDesc.Add("filesize","FILESIZE (FileName)\r\nReturns the length (bytes) of the the file.");
      htDesc.Add("strindexof","STRINDEXOF (String, Value, StartIndex)\r\nStartIndex starts from 0.");
      htDesc.Add("strinsert","STRINSERT (String, StartIndex, Value)\r\nStartIndex starts from 0.\r\nReturns a new string.");
      htDesc.Add("strlength","STRLENGTH (String)\r\nReturns the length of the string.");
      htDesc.Add("strreplace","STRREPLACE (String, Old Value, New Value)\r\n" + 
                                     "Returns a new string after replacing Old Value with New Value.");
      htDesc.Add("strremove","STRREMOVE (String, StartIndex, Count)\r\nStartIndex starts from 0.\r\nReturns a new string.");
      htDesc.Add("strat","STRAT (String, Index)\r\nReturns the character at a specific index"); 
      htDesc.Add("strtolower","STRTOLOWER (String)\r\nReturns a new string.");
      htDesc.Add("strtoupper","STRTOUPPER (String)\r\nReturns a new string.");
      htDesc.Add("substring","SUBSTRING (String, StartIndex, Count)\r\n" + 
                                     "Returns a new string that is part of the original string.");
      htDesc.Add("chr","CHR (Int)\r\n" + 
                            "Returns the character identified by Int from the ASCII table.");
      htDesc.Add("asc","ASC (String)\r\n" + 
                            "Returns the ASCII number of the first character in String.\r\n" + 
                            "Example: Asc (\"q\") returns 113.");
       htDesc.Add("sound","SOUND (Wave File)");
       htDesc.Add("waitcursor","WAITCURSOR (True | False)");
       htDesc.Add("date","DATE (Ticks)\r\nReturns a date string from the Ticks.");
       htDesc.Add("dateadd","DATEADD (Ticks, Years, Months, Days)\r\n"+ 
       			   "Returns the Ticks value of the Ticks + Years + Months + Days.\r\nExample: x = DateAdd (now,0,0,1)");
       htDesc.Add("time","TIME (Ticks)\r\nReturns a time string from the Ticks.");
       htDesc.Add("timeadd","TIMEADD (Ticks, Hours, Minutes, Seconds)\r\nReturns the Ticks value of the Ticks + Hours + Minutes + Seconds.\r\nExample: x = TimeAdd (now,1,0,50)");
       htDesc.Add("dateformat","DATEFORMAT (Format)\r\nChanges the date format for showing and parsing dates.\r\nExample: DateFormat (\"mm/dd/yyyy\")");
   	   htDesc.Add("timeformat","TIMEFORMAT (Format)\r\nChanges the time format for showing and parsing time strings.\r\nExample: TimeFormat (\"hh:mm:ss tt\")");
       htDesc.Add("dateparse","DATEPARSE (String)\r\nReturns the Ticks value of the date represented by the string.\r\n" + 
       					"The string must be formatted like the date format.\r\nExample: x = DateParse (\"04/25/2006\")");
       htDesc.Add("timeparse","TIMEPARSE (String)\r\nReturns the Ticks value of the time represented by the string.\r\n" + 
       					"The string must be formatted like the time format.\r\nExample: x = TimeParse (\"05:30\")");
       htDesc.Add("timehour","TIMEHOUR (Ticks)\r\nReturns the hours component.");
       htDesc.Add("timeminute","TIMEMINUTE (Ticks)\r\nReturns the minutes component.");
       htDesc.Add("timesecond","TIMESECOND (Ticks)\r\nReturns the seconds component.");
       htDesc.Add("dateyear","DATEYEAR (Ticks)\r\nReturns the years component.");
       htDesc.Add("datemonth","DATEMONTH (Ticks)\r\nReturns the months component.");
       htDesc.Add("dateday","DATEDAY (Ticks)\r\nReturns the days (in month) component.");
       htDesc.Add("datedayofyear","DATEDAYOFYEAR (Ticks)\r\nReturns the days (in year) component.");
       htDesc.Add("datedayofweek","DATEDAYOFWEEK (Ticks)\r\nReturns the name of the day (in week) component.");
       htDesc.Add("format","FORMAT (Number, Format String)\r\nReturns a string formatted by the format string pattern.\r\n" +
                                  "Example: Msgbox(Format(1423/7,\"n2\"))");
       htDesc.Add("isnumber","ISNUMBER (String)\r\nReturns True if the String can be parsed to a number." + 
                                  "\r\nExample: If IsNumber(TextBox1.Text) = True Then ...");
       htDesc.Add("isdigit","ISDIGIT (Char)");
       htDesc.Add("isletter","ISLETTER (Char)");
       htDesc.Add("ispunctuation","ISPUNCTUATION (Char)");
       htDesc.Add("not","NOT (Value)\r\nExample: Menu1.Checked = Not(Menu1.Checked)");
       htDesc.Add("shell","SHELL (File, Args)");
       htDesc.Add("fline","FLINE (X1,Y1,X2,Y2,(R,G,B | Color Constant)[,BF])\r\nDraws a line on the fore layer.");
       htDesc.Add("fcircle","FCIRCLE (X,Y,Radius,(R,G,B | Color Constant)[,F])\r\nDraws a circle on the fore layer.");
       htDesc.Add("fgetpixel","FGETPIXEL (X,Y)\r\nReturns the color of the fore layer pixel.");
       htDesc.Add("fdrawstring","FDRAWSTRING (String, FontSize,X1,Y1,X2,Y2,(R,G,B | Color Constant))\r\nDraws a string on the fore layer.");
       htDesc.Add("fdrawimage","FDRAWIMAGE (Image | File,X1,Y1[,X2,Y2])\r\nDraws an image on the fore layer.");
       htDesc.Add("ferase","FERASE (X1,Y1,X2,Y2)\r\nErases part of the fore layer.");
       htDesc.Add("settransparentcolor","SETTRANSPARENTCOLOR (R,G,B | Color Constant)\r\n" +
                                  "Must be used before Form.ForeLayer = True.");
       htDesc.Add("sip","SIP (True | False)\r\nShows or hides the Soft Input Panel.\r\nExample: SIP (True)");
       htDesc.Add("pixel","PIXEL (Index,X,Y)\r\nReturns the color of the specified point.");
       // "width" and "height" are also the keys of the Width and Height members in most of the
       // member lists below.
       htDesc.Add("width","WIDTH (Index)");
       htDesc.Add("height","HEIGHT (Index)");
       htDesc.Add("indexof","INDEXOF (Value [,Start, Count])\r\nReturns the index of Value.\r\nReturns -1 if it was not found.");
       htDesc.Add("sort","SORT (Compare Constant)\r\nExample: ArrayList1.Sort (cNumbers)" +
                               "\r\nConstants: cNumbers, cCaseSensitive, cCaseInsensitive");
       htDesc.Add("errorlabel","ERRORLABEL (Label)\r\nWhen an error occurs in this sub the program will jump to the specified label.\r\n" +
                     "Example: ErrorLabel (ErrHandler)");
       htDesc.Add("polygon","POLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])" + 
       						"\r\nPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
       htDesc.Add("fpolygon","FPOLYGON (XArray,XStart,YArray,YStart,Count,(R,G,B | Color Constant)[,F])" + 
       						"\r\nFPOLYGON (Points Structure, Start, Count,(R,G,B | Color Constant)[,F])");
       htDesc.Add("sqrt","SQRT (Number)\r\nCalculates the square root of the given number.");
       htDesc.Add("selectcell","SELECTCELL (ColName, RowNumber)\r\nSelects the specified cell.");
       htDesc.Add("filter","FILTER (Filter String)\r\nSets the expression used to determine which rows shall be viewed.\r\nExample: Table1.Filter(\"Col1 = 'Data1'\")");
       htDesc.Add("tablesort","TABLESORT (Sort String)\r\nSorts the table using one or more columns.\r\nExample: Table1.TableSort(\"Col1 ASC\")");
       htDesc.Add("addcol","ADDCOL (Column Type, Name, Width [,Unique])\r\nAdds a new column.\r\nExample: Table1.AddCol(cString, \"Column1\",50, True)");
       htDesc.Add("addrow","ADDROW ([Value1, Value2,...])\r\nAdds a new row.\r\nExample: Table1.AddRow()");
       htDesc.Add("cell","CELL (ColName, RowNumber)\r\nGets or sets the cell's value.\r\nExample: Table1.Cell(\"Col1\",2) = \"Data1\"");
       htDesc.Add("colname","COLNAME (Column Number)\r\nReturns the name of the specified column.");
       htDesc.Add("colwidth","COLWIDTH (ColName)\r\nExample: Table1.ColWidth(\"Col1\") = 40");
       htDesc.Add("removerow","REMOVEROW (RowIndex)");
       htDesc.Add("removecol","REMOVECOL (ColName)\r\nExample: Table1.RemoveCol(\"Col1\")");
       htDesc.Add("loadxml","LOADXML (FileName)\r\nLoads XML data to the table.");
       htDesc.Add("savexml","SAVEXML (FileName)\r\nSaves the table data as XML.");
       htDesc.Add("loadcsv","LOADCSV (FileName, Separator, HeaderExist, Create Columns)\r\nLoads CSV data to the table.\r\nExample: Table1.LoadCSV (\"file.csv\" , \",\" , True, True)");
       htDesc.Add("savecsv","SAVECSV (FileName, Separator, IncludeHeader)\r\nSaves the table data as CSV.\r\nExample: Table1.SaveCSV (\"file.csv\", \",\" , False)");
       htDesc.Add("filegetbyte","FILEGETBYTE (Connection Name, Position)\r\nReturns the byte stored (0-255) at the specified position.");
       htDesc.Add("fileputbyte","FILEPUTBYTE (Connection Name, Position, Byte)\r\nSaves a byte (0-255) in the specified position.");
       htDesc.Add("filesearch","FILESEARCH (ArrayList, Path [,Search Pattern])\r\nAdds the files names in the specified path to the ArrayList and returns the number of files found.\r\n" +
       			"Example: n = FileSearch(alFiles, \"\\My Documents\",\"*.txt\")");
       htDesc.Add("dirsearch","DIRSEARCH (ArrayList, Path [,Search Pattern])\r\nAdds the subdirectories names in the specified path to the ArrayList and returns the number of folders found.\r\n" +
       			"Example: n = DirSearch(alDir,\"\\My Documents\")");	
       htDesc.Add("strcompare","STRCOMPARE (String A, String B [,Compare Constant])\r\nCompares two strings.\r\n" + 
                     "Example: StrCompare (TextBox1.Text,TextBox2.Text,cCaseSensitive)\r\nConstants: cCaseSensitive, cCaseInsensitive");    
       htDesc.Add("colnumber","COLNUMBER (Column Name)\r\nReturns the 0 based index of the specified column.");
       htDesc.Add("addarraylist","ADDARRAYLIST (Name)\r\nExample: AddArrayList (\"al1\")");  
       htDesc.Add("addimagelist","ADDIMAGELIST (Name)\r\nExample: AddImageList (\"il1\")");  
       htDesc.Add("direxist","DIREXIST (Path)\r\nReturns true if the folder exists and false otherwise.\r\n" + 
                     "Example: If DirExist (\"Images\") = True Then ...");         
       htDesc.Add("dircreate","DIRCREATE (Path)\r\nCreates a new directory. Does nothing if the folder already exists.\r\n" + 
                     "Example: DirCreate (\"Images\")");         
       htDesc.Add("dirdel","DIRDEL (Path [,Including Files])\r\nDeletes the specified folder. If Including Files is omitted or False, FileDel " + 
                       "will delete only empty folders.\r\nExample: DirDel (\"Images\", False)");         
       htDesc.Add("addobject","ADDOBJECT (Object Name, Type) \r\nExample: AddObject(\"object1\", \"ImagePackage\")"); 
       htDesc.Add("fileopen","FILEOPEN (ConnectionName, FileName, cRead | cWrite | cRandom [,cAppend [,cASCII]])\r\n" +
                      "Example: FileOpen (con1,\"Hello.txt\",cWrite,cAppend)\r\nExample: FileOpen (con1,\"Hello.txt\",cRead,,cASCII)"); 
       htDesc.Add("rgb","RGB (R, G, B)\r\nReturns the color value from the three components.");   
       htDesc.Add("arraylen","ARRAYLEN (Array [,Dimension])\r\nExample: ArrayLen (data())");   
       htDesc.Add("arraycopy","ARRAYCOPY (Source Array, Source Start, Count, Target Array, Target Start)\r\nCopies part of the source array to the target array.\r\n" + 
                     "Example: ArrayCopy (start(), 0, 100, target(), 0)");           
       htDesc.Add("isnull","ISNULL (Object)\r\nChecks whether the value returned from an external component is null.\r\n" + 
                     "Example: If IsNull (Node.Parent) = true Then ...");            
       htDesc.Add("sleep","SLEEP (Milliseconds)\r\nCauses the current thread to wait for the specified time.");  
       htDesc.Add("strsplit","STRSPLIT (String, Separators)\r\nReturns the substrings as an array.\r\n" + 
                     "Example: strs() = StrSplit (\"abc,def,ghf\",\",\")");          
       htDesc.Add("addtable","ADDTABLE (Form | Panel, Name, Left, Top, Width, Height)\r\nExample: AddTable (\"Form1\",\"Table1\",20,30,100,100)");
       htDesc.Add("controltype","CONTROLTYPE (Control Name)\r\nReturns the type of the specified control.");
       htDesc.Add("getcontrols","GETCONTROLS (Control Name)\r\nReturns the controls which belong to the specified control.\r\n" + 
                     "Example: names() = GetControls(\"Form1\")");
       htDesc.Add("addimagebutton","ADDIMAGEBUTTON (Form | Panel, Name, Left, Top, Width, Height, Text)\r\nExample: AddTable (\"Form1\",\"IB1\",20,30,100,30,\"Click!\")");
       htDesc.Add("addnumupdown","ADDNUMUPDOWN (Form | Panel, Name, Left, Top, Width)\r\nExample: AddTable (\"Form1\",\"Num1\",20,30,100)");
       htDesc.Add("callsub","CALLSUB(Sub Name [, Arguments])\r\nExample: CallSub(\"SomeSub\" & i, arg1, arg2)");
       htDesc.Add("getrgb","GETRGB (Color)\r\nExample: clr() = GetRGB(Form1.Color)");
       htDesc.Add("array","ARRAY (Array Elements)\r\nExample(single dimension): list() = Array(10,20,33,21,32,23)" + 
                    "\r\nExample(two dimensions): points() = Array((10,20),(32,21),(12,80))");
       // The prefix "alhashtable_" is the name alHashtable is registered under below. Plain "add",
       // "remove" and "item" already exist as keys, so a separate hashtable text needs a different
       // key to avoid a duplicate-key exception.
       htDesc.Add("alhashtable_add","ADD (Key, Value)\r\nAdds an element to the hashtable. \r\nExample: Hashtable1.Add(\"apples\",5)");
       htDesc.Add("alhashtable_addorupdate","ADDORUPDATE (Key, Value)\r\nAdds or updates (if the key already exists) an element in the hashtable.\r\nExample: Hashtable1.Add(\"apples\",5)");
       htDesc.Add("alhashtable_contains","CONTAINS (Key)\r\nReturns true if the specified key is found in the hashtable.\r\nExample: If Hashtable1.Contains(\"apples\") Then ...");
       htDesc.Add("alhashtable_getkey","GETKEY (Index)\r\nExample: \r\nFor i = 0 to Hashtable1.Count -1 \r\n    " +
       			"Msgbox(\"Key = \" & Hashtable1.GetKey(i) & \", Value = \" & Hashtable1.GetValue(i))\r\nNext");
       htDesc.Add("alhashtable_getvalue","GETVALUE (Index)\r\nExample: \r\nFor i = 0 to Hashtable1.Count -1 \r\n    " +
       			"Msgbox(\"Key = \" & Hashtable1.GetKey(i) & \", Value = \" & Hashtable1.GetValue(i))\r\nNext");
       htDesc.Add("alhashtable_remove","REMOVE\r\nRemoves the element with the specified key and returns true." +
       			"\r\nIf no matching element is found, the hashtable is not changed and it returns false.");
       htDesc.Add("alhashtable_item","ITEM (Key)\r\nReturns the value associated with the specified key.\r\nReturns an empty string if the key is not found." +
       			"\r\nExample: Msgbox(\"Number of apples = \" & Hashtable1.Item(\"apples\"))");
       // The "alstack_" prefix likewise matches the name alStack is registered under; the stack
       // keys "push", "peek" and "pop" have no unprefixed entries.
       htDesc.Add("alstack_push","PUSH (Value)\r\nAdds a value to the top of the stack.");
       htDesc.Add("alstack_peek","PEEK\r\nReturns the value at the top of the stack (without removing it).");
       htDesc.Add("alstack_pop","POP\r\nReturns the value at the top of the stack and removes it from the stack.");
       // "count" and "clear" have no prefix and are the keys of the Count and Clear members in
       // alCombo, alArrayList, alHashtable, alImageList and alStack, and "clear" is also in
       // alTable.
       htDesc.Add("count","COUNT\r\nReturns the number of items.");
       htDesc.Add("clear","CLEAR\r\nRemoves all items.");
       htDesc.Add("addhashtable","ADDHASHTABLE (Name)\r\nExample: AddHashtable(\"Hashtable1\")");
       htDesc.Add("addstack","ADDSTACK (Name)\r\nExample: AddStack(\"Stack1\")");
       htDesc.Add("fileflush","FILEFLUSH (ConnectionName)\r\nWrites all buffered data to the file.\r\nExample: FileFlush(c1)");
       // Each entry pairs a display text, whose bracket tag follows the name, with the lowercase
       // key. alButton gets 15 entries, and alLabel copies all of them further down.
       alButton.Add(new SProperties("BringToFront [M]","bringtofront"));
       alButton.Add(new SProperties("Color [I/O]","color"));
       alButton.Add(new SProperties("Dispose [M]","dispose"));
       alButton.Add(new SProperties("Enabled [I/O]","enabled"));
       alButton.Add(new SProperties("Focus [M]","focus"));
       alButton.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alButton.Add(new SProperties("FontSize [I/O]","fontsize"));
       alButton.Add(new SProperties("Height [I/O]","height"));
       alButton.Add(new SProperties("Left [I/O]","left"));
       alButton.Add(new SProperties("Name [O]","name"));
       alButton.Add(new SProperties("Refresh [M]","refresh"));
       alButton.Add(new SProperties("Text [I/O]","text"));
       alButton.Add(new SProperties("Top [I/O]","top"));
       alButton.Add(new SProperties("Visible [I/O]","visible"));
       alButton.Add(new SProperties("Width [I/O]","width"));
       // The registered name is "al" followed by the lowercase type name. Registering the same
       // list object twice would throw ArgumentException.
       htControlsPropetiesAndNames.Add(alButton, "albutton");
	   // alNumUpDown has 15 entries. Unlike alButton, it has no FontColor, FontSize, Height or
	   // Text, and it adds Increment, Maximum, Minimum and Value.
	   alNumUpDown.Add(new SProperties("BringToFront [M]","bringtofront"));
       alNumUpDown.Add(new SProperties("Color [I/O]","color"));
       alNumUpDown.Add(new SProperties("Dispose [M]","dispose"));
       alNumUpDown.Add(new SProperties("Enabled [I/O]","enabled"));
       alNumUpDown.Add(new SProperties("Focus [M]","focus"));
       alNumUpDown.Add(new SProperties("Increment [I/O]","increment"));
       alNumUpDown.Add(new SProperties("Left [I/O]","left"));
       alNumUpDown.Add(new SProperties("Maximum [I/O]","maximum"));
       alNumUpDown.Add(new SProperties("Minimum [I/O]","minimum"));
       alNumUpDown.Add(new SProperties("Name [O]","name"));
       alNumUpDown.Add(new SProperties("Refresh [M]","refresh"));
       alNumUpDown.Add(new SProperties("Top [I/O]","top"));
       alNumUpDown.Add(new SProperties("Value [I/O]","value"));
       alNumUpDown.Add(new SProperties("Visible [I/O]","visible"));
       alNumUpDown.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alNumUpDown, "alnumupdown");
       // alDateTime has 19 entries; "format" is also a key in htDesc.
       alDateTime.Add(new SProperties("BringToFront [M]","bringtofront"));
       alDateTime.Add(new SProperties("Color [I/O]","color"));
       alDateTime.Add(new SProperties("DaysString [I/O]","daysstring"));
       alDateTime.Add(new SProperties("Dispose [M]","dispose"));
       alDateTime.Add(new SProperties("Enabled [I/O]","enabled"));
       alDateTime.Add(new SProperties("FirstDay [I/O]","firstday"));
       alDateTime.Add(new SProperties("Focus [M]","focus"));
       alDateTime.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alDateTime.Add(new SProperties("FontSize [I/O]","fontsize"));
       alDateTime.Add(new SProperties("Format [I/O]","format"));
       alDateTime.Add(new SProperties("Height [I/O]","height"));
       alDateTime.Add(new SProperties("Left [I/O]","left"));
       alDateTime.Add(new SProperties("Name [O]","name"));
       alDateTime.Add(new SProperties("Refresh [M]","refresh"));
       alDateTime.Add(new SProperties("TodayString [I/O]","todaystring"));
       alDateTime.Add(new SProperties("Top [I/O]","top"));
       alDateTime.Add(new SProperties("Value [I/O]","value"));
       alDateTime.Add(new SProperties("Visible [I/O]","visible"));
       alDateTime.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alDateTime, "aldatetime");
       // alMenu has only four entries, and menuitem controls are mapped to it in RefreshControls.
       alMenu.Add(new SProperties("Checked [I/O]","checked"));
       alMenu.Add(new SProperties("Enabled [I/O]","enabled"));
       alMenu.Add(new SProperties("Name [O]","name"));
       alMenu.Add(new SProperties("Text [I/O]","text"));
       htControlsPropetiesAndNames.Add(alMenu, "almenu");
       // alTextBox has 20 entries and adds text-editing members such as SelectionStart and
       // ScrollToCaret to the common control set.
       alTextBox.Add(new SProperties("BringToFront [M]","bringtofront"));
       alTextBox.Add(new SProperties("Color [I/O]","color"));
       alTextBox.Add(new SProperties("Dispose [M]","dispose"));
       alTextBox.Add(new SProperties("Enabled [I/O]","enabled"));
       alTextBox.Add(new SProperties("Focus [M]","focus"));
       alTextBox.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alTextBox.Add(new SProperties("FontSize [I/O]","fontsize"));
       alTextBox.Add(new SProperties("IgnoreKey [M]","ignorekey"));
       alTextBox.Add(new SProperties("Height [I/O]","height"));
       alTextBox.Add(new SProperties("Left [I/O]","left"));
       alTextBox.Add(new SProperties("MultiLine [I/O]","multiline"));
       alTextBox.Add(new SProperties("Name [O]","name"));
       alTextBox.Add(new SProperties("Refresh [M]","refresh"));
       alTextBox.Add(new SProperties("ScrollToCaret [M]","scrolltocaret"));
       alTextBox.Add(new SProperties("SelectionStart [I/O]","selectionstart"));
       alTextBox.Add(new SProperties("SelectionLength [I/O]","selectionlength"));
       alTextBox.Add(new SProperties("Text [I/O]","text"));
       alTextBox.Add(new SProperties("Top [I/O]","top"));
       alTextBox.Add(new SProperties("Visible [I/O]","visible"));
       alTextBox.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alTextBox, "altextbox");
       // alCombo has 22 entries. The combo and listbox types in RefreshControls both use this
       // list.
       alCombo.Add(new SProperties("Add() [M]","add"));
       alCombo.Add(new SProperties("BringToFront [M]","bringtofront"));
       alCombo.Add(new SProperties("Clear [M]","clear"));
       alCombo.Add(new SProperties("Color [I/O]","color"));
       alCombo.Add(new SProperties("Count [O]","count"));
       alCombo.Add(new SProperties("Dispose [M]","dispose"));
       alCombo.Add(new SProperties("Enabled [I/O]","enabled"));
       alCombo.Add(new SProperties("Focus [M]","focus"));
       alCombo.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alCombo.Add(new SProperties("FontSize [I/O]","fontsize"));
       alCombo.Add(new SProperties("Height [I/O]","height"));
       alCombo.Add(new SProperties("Insert() [M]","insert"));
       alCombo.Add(new SProperties("Item() [I/O]","item"));
       alCombo.Add(new SProperties("Left [I/O]","left"));
       alCombo.Add(new SProperties("Name [O]","name"));
       alCombo.Add(new SProperties("Refresh [M]","refresh"));
       alCombo.Add(new SProperties("Remove() [M]","remove"));
       alCombo.Add(new SProperties("RemoveAt() [M]","removeat"));
       alCombo.Add(new SProperties("SelectedIndex [I/O]","selectedindex"));
       alCombo.Add(new SProperties("Top [I/O]","top"));
       alCombo.Add(new SProperties("Visible [I/O]","visible"));
       alCombo.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alCombo, "alcombo");
       // alForm has 28 entries, including drawing methods. Their keys "circle", "line", "polygon",
       // "getpixel", "drawimage", "drawstring", "loadpicture", and the "f" variants, are all keys
       // in htDesc.
       alForm.Add(new SProperties("CancelClose [M]","cancelclose"));
       alForm.Add(new SProperties("Circle() [M]","circle"));
       alForm.Add(new SProperties("Color [I/O]","color"));
       alForm.Add(new SProperties("Close [M]","close"));
       alForm.Add(new SProperties("DrawImage() [M]","drawimage"));
       alForm.Add(new SProperties("DrawString() [M]","drawstring"));
       alForm.Add(new SProperties("Enabled [I/O]","enabled"));
       alForm.Add(new SProperties("FCircle() [M]","fcircle"));
       alForm.Add(new SProperties("FDrawImage() [M]","fdrawimage"));
       alForm.Add(new SProperties("FDrawString() [M]","fdrawstring"));
       alForm.Add(new SProperties("FErase() [M]","ferase"));
       alForm.Add(new SProperties("FGetPixel() [M]","fgetpixel"));
       alForm.Add(new SProperties("FLine() [M]","fline"));
       alForm.Add(new SProperties("Focus [M]","focus"));
       alForm.Add(new SProperties("ForeLayer [I/O]","forelayer"));
       alForm.Add(new SProperties("FPolygon() [M]","fpolygon"));
       alForm.Add(new SProperties("GetPixel() [M]","getpixel"));
       alForm.Add(new SProperties("Height [O]","height"));
       alForm.Add(new SProperties("Image [I/O]","image"));
       alForm.Add(new SProperties("Line() [M]","line"));
       alForm.Add(new SProperties("LoadPicture() [M]","loadpicture"));
       alForm.Add(new SProperties("Name [O]","name"));
       alForm.Add(new SProperties("Polygon() [M]","polygon"));
       alForm.Add(new SProperties("Refresh [M]","refresh"));
       alForm.Add(new SProperties("Show [M]","show"));
       alForm.Add(new SProperties("Text [I/O]","text"));
       alForm.Add(new SProperties("Visible [O]","visible"));
       alForm.Add(new SProperties("Width [O]","width"));
       htControlsPropetiesAndNames.Add(alForm, "alform");
       // alRadioBtn has 16 entries, shared by the radiobtn and checkbox types.
       alRadioBtn.Add(new SProperties("BringToFront [M]","bringtofront"));
       alRadioBtn.Add(new SProperties("Checked [I/O]","checked"));
       alRadioBtn.Add(new SProperties("Color [I/O]","color"));
       alRadioBtn.Add(new SProperties("Dispose [M]","dispose"));
       alRadioBtn.Add(new SProperties("Enabled [I/O]","enabled"));
       alRadioBtn.Add(new SProperties("Focus [M]","focus"));
       alRadioBtn.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alRadioBtn.Add(new SProperties("FontSize [I/O]","fontsize"));
       alRadioBtn.Add(new SProperties("Height [I/O]","height"));
       alRadioBtn.Add(new SProperties("Refresh [M]","refresh"));
       alRadioBtn.Add(new SProperties("Left [I/O]","left"));
       alRadioBtn.Add(new SProperties("Name [O]","name"));
       alRadioBtn.Add(new SProperties("Text [I/O]","text"));
       alRadioBtn.Add(new SProperties("Top [I/O]","top"));
       alRadioBtn.Add(new SProperties("Visible [I/O]","visible"));
       alRadioBtn.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alRadioBtn, "alradiobtn");
       // alImage has 15 entries, including LoadPicture and Mode.
       alImage.Add(new SProperties("BringToFront [M]","bringtofront"));
       alImage.Add(new SProperties("Color [I/O]","color"));
       alImage.Add(new SProperties("Dispose [M]","dispose"));
       alImage.Add(new SProperties("Enabled [I/O]","enabled"));
       alImage.Add(new SProperties("Focus [M]","focus"));
       alImage.Add(new SProperties("Height [I/O]","height"));
       alImage.Add(new SProperties("Image [I/O]","image"));
       alImage.Add(new SProperties("Left [I/O]","left"));
       alImage.Add(new SProperties("LoadPicture() [M]","loadpicture"));
       alImage.Add(new SProperties("Mode [I/O]","mode"));
       alImage.Add(new SProperties("Name [O]","name"));
       alImage.Add(new SProperties("Refresh [M]","refresh"));
       alImage.Add(new SProperties("Top [I/O]","top"));
       alImage.Add(new SProperties("Visible [I/O]","visible"));
       alImage.Add(new SProperties("Width [I/O]","width"));
       htControlsPropetiesAndNames.Add(alImage, "alimage");
       // alTimer has two entries, Enabled and Interval.
       alTimer.Add(new SProperties("Enabled [I/O]","enabled"));
       alTimer.Add(new SProperties("Interval [I/O]","interval"));
       htControlsPropetiesAndNames.Add(alTimer, "altimer");
       // alOpenDialog has three entries, shared by the opendialog and savedialog types.
       alOpenDialog.Add(new SProperties("File [I/O]","file"));
       alOpenDialog.Add(new SProperties("Filter [I/O]","filter"));
       alOpenDialog.Add(new SProperties("Show [M]","show"));
       htControlsPropetiesAndNames.Add(alOpenDialog, "alopendialog");
       // alArrayList has 10 entries. Its "indexof" and "sort" keys have help texts in htDesc.
       alArrayList.Add(new SProperties("Add() [M]","add"));
       alArrayList.Add(new SProperties("Clear [M]","clear"));
       alArrayList.Add(new SProperties("Count [O]","count"));
       alArrayList.Add(new SProperties("IndexOf() [M]","indexof"));
       alArrayList.Add(new SProperties("Insert() [M]","insert"));
       alArrayList.Add(new SProperties("Item() [I/O]","item"));
       alArrayList.Add(new SProperties("Remove() [M]","remove"));
       alArrayList.Add(new SProperties("RemoveAt() [M]","removeat"));
       alArrayList.Add(new SProperties("Reverse [M]","reverse"));
       alArrayList.Add(new SProperties("Sort() [M]","sort"));
       htControlsPropetiesAndNames.Add(alArrayList, "alarraylist");
       // alHashtable has nine entries. Its keys are the plain names, such as "add" and "item",
       // while the hashtable help texts above sit under "alhashtable_" keys.
       alHashtable.Add(new SProperties("Add() [M]","add"));
       alHashtable.Add(new SProperties("AddOrUpdate() [M]","addorupdate"));
       alHashtable.Add(new SProperties("Clear [M]","clear"));
       alHashtable.Add(new SProperties("Contains() [M]","contains"));
       alHashtable.Add(new SProperties("Count [O]","count"));
       alHashtable.Add(new SProperties("Item() [M]","item"));
       alHashtable.Add(new SProperties("GetKey() [M]","getkey"));
       alHashtable.Add(new SProperties("GetValue() [M]","getvalue"));
       alHashtable.Add(new SProperties("Remove() [M]","remove"));
       htControlsPropetiesAndNames.Add(alHashtable, "alhashtable");
	   // alImageButton has 18 entries: alButton's set plus Image, Mode and Transparent.
	   alImageButton.Add(new SProperties("BringToFront [M]","bringtofront"));
       alImageButton.Add(new SProperties("Color [I/O]","color"));
       alImageButton.Add(new SProperties("Dispose [M]","dispose"));
       alImageButton.Add(new SProperties("Enabled [I/O]","enabled"));
       alImageButton.Add(new SProperties("Focus [M]","focus"));
       alImageButton.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alImageButton.Add(new SProperties("FontSize [I/O]","fontsize"));
       alImageButton.Add(new SProperties("Height [I/O]","height"));
       alImageButton.Add(new SProperties("Image [I/O]","image"));
       alImageButton.Add(new SProperties("Left [I/O]","left"));
       alImageButton.Add(new SProperties("Mode [I/O]","mode"));
       alImageButton.Add(new SProperties("Name [O]","name"));
       alImageButton.Add(new SProperties("Refresh [M]","refresh"));
       alImageButton.Add(new SProperties("Text [I/O]","text"));
       alImageButton.Add(new SProperties("Top [I/O]","top"));
       alImageButton.Add(new SProperties("Transparent [I/O]","transparent"));
       alImageButton.Add(new SProperties("Visible [I/O]","visible"));
       alImageButton.Add(new SProperties("Width [I/O]","width"));
	   htControlsPropetiesAndNames.Add(alImageButton,"alimagebutton");
	   // alImageList has nine entries. Its Height, Width and Pixel keys match the htDesc texts
	   // that take an Index.
	   alImageList.Add(new SProperties("Add() [M]","add"));
       alImageList.Add(new SProperties("Clear [M]","clear"));
       alImageList.Add(new SProperties("Count [O]","count"));
       alImageList.Add(new SProperties("Height() [O]","height"));
       alImageList.Add(new SProperties("Insert() [M]","insert"));
       alImageList.Add(new SProperties("Item() [I/O]","item"));
       alImageList.Add(new SProperties("Pixel() [M]","pixel"));
       alImageList.Add(new SProperties("RemoveAt() [M]","removeat"));
       alImageList.Add(new SProperties("Width() [O]","width"));
       htControlsPropetiesAndNames.Add(alImageList, "alimagelist");
       // alTable has 39 entries, the most of any list. Most of its method keys, such as "addcol",
       // "cell" and "savecsv", have htDesc entries.
       alTable.Add(new SProperties("AddCol() [M]","addcol"));
       alTable.Add(new SProperties("AddRow() [M]","addrow"));
       alTable.Add(new SProperties("BringToFront [M]","bringtofront"));
       alTable.Add(new SProperties("CaseSensitive [I/O]","casesensitive"));
       alTable.Add(new SProperties("Cell() [I/O]","cell"));
       alTable.Add(new SProperties("Clear [M]","clear"));
       alTable.Add(new SProperties("ColCount [O]","colcount"));
       alTable.Add(new SProperties("ColName() [O]","colname"));
       alTable.Add(new SProperties("ColNumber() [O]","colnumber"));
       alTable.Add(new SProperties("Color [I/O]","color"));
       alTable.Add(new SProperties("ColWidth() [I/O]","colwidth"));
       alTable.Add(new SProperties("Dispose [M]","dispose"));
       alTable.Add(new SProperties("Enabled [I/O]","enabled"));
       alTable.Add(new SProperties("Filter() [M]","filter"));
       alTable.Add(new SProperties("Focus [M]","focus"));
       alTable.Add(new SProperties("FontColor [I/O]","fontcolor"));
       alTable.Add(new SProperties("FontSize [I/O]","fontsize"));
       alTable.Add(new SProperties("HeaderColor [I/O]","headercolor"));
       alTable.Add(new SProperties("HeaderFontColor [I/O]","headerfontcolor"));
       alTable.Add(new SProperties("HeaderVisible [I/O]","headervisible"));
       alTable.Add(new SProperties("Height [I/O]","height"));
       alTable.Add(new SProperties("Left [I/O]","left"));
       alTable.Add(new SProperties("LinesColor [I/O]","linescolor"));
       alTable.Add(new SProperties("LoadCSV() [M]","loadcsv"));
       alTable.Add(new SProperties("LoadXML() [M]","loadxml"));
       alTable.Add(new SProperties("Name [O]","name"));
       alTable.Add(new SProperties("Refresh [M]","refresh"));
       alTable.Add(new SProperties("RemoveCol() [M]","removecol"));
       alTable.Add(new SProperties("RemoveRow() [M]","removerow"));
       alTable.Add(new SProperties("RowCount [O]","rowcount"));
       alTable.Add(new SProperties("SaveCSV() [M]","savecsv"));
       alTable.Add(new SProperties("SaveXML() [M]","savexml"));
       alTable.Add(new SProperties("SelectCell() [M]","selectcell"));
       alTable.Add(new SProperties("SelectedCol [O]","selectedcol"));
       alTable.Add(new SProperties("SelectedRow [O]","selectedrow"));
       alTable.Add(new SProperties("TableSort() [M]","tablesort"));
       alTable.Add(new SProperties("Top [I/O]","top"));
       alTable.Add(new SProperties("Visible [I/O]","visible"));
       alTable.Add(new SProperties("Width [I/O]","width"));
	   htControlsPropetiesAndNames.Add(alTable, "altable");
       // Must come after alButton is filled, because AddRange copies only the entries present now.
       // Entries added to alButton later are not reflected, and alLabel ends with 16 entries.
       alLabel.AddRange(alButton);
       alLabel.Add(new SProperties("Transparent [I/O]","transparent"));
	   htControlsPropetiesAndNames.Add(alLabel, "allabel");
	   // alStack has five entries. Its "peek", "pop" and "push" keys have help texts only under
	   // the "alstack_" prefix.
	   alStack.Add(new SProperties("Clear [M]","clear"));
       alStack.Add(new SProperties("Count [O]","count"));
       alStack.Add(new SProperties("Peek [O]","peek"));
       alStack.Add(new SProperties("Pop [M]","pop"));
       alStack.Add(new SProperties("Push() [M]","push"));
       htControlsPropetiesAndNames.Add(alStack, "alstack");

   }

      /// <summary>
      /// Returns the clipboard's Unicode text. It returns "" when the clipboard holds no Unicode
      /// text.
      /// </summary>
      public static string GetClipboardData()
      {
          // Clipboard methods need a single-threaded-apartment thread; called from an MTA thread,
          // they throw ThreadStateException.
          return Clipboard.GetText(TextDataFormat.UnicodeText);
      }


      /// <summary>
      /// Replaces the clipboard contents with Data as Unicode text; every format left by the
      /// previous owner is removed. Data must not be empty (every caller checks).
      /// </summary>
      public static void SetClipboardData(string Data)
      {
          // Like GetText, this needs a single-threaded-apartment thread, or it throws
          // ThreadStateException.
          Clipboard.SetText(Data, TextDataFormat.UnicodeText);
      }

  }
}
