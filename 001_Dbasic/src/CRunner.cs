/*
 * Interprets a tokenized BASIC program. The program is held in lines: each Line is a list of Word
 * entries carrying a kind (sugMila), a keyword index and a Level, and a Place (LineI, WordI) marks
 * a position, with WordI -1 meaning the start of a line. The constructor registers the keyword
 * handlers, block words, general words, constants and shared control properties. StartProgram then
 * loads assembly class info, builds each module's designer and objects, runs each module's globals
 * sub when one exists, and enters the main module's app_start through StartSub. RunCode is the
 * evaluator every handler calls back into; for numeric results it turns the collected text into a
 * formula whose solved steps are cached in alFmla and replayed later. The flags blnReturnFlag,
 * blnExitFlag, blnGotoFlag and blnQuitFlag are shared state that unwinds nested RunCode and
 * StartSub calls.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections.Generic;
using Dbasic.EnhancedControls;
using Microsoft.WindowsCE.Forms;
using Dbasic.Controls;
using Dbasic.KeyWords;
using System.Threading;
using System.Globalization;
using System.Text;
using Dbasic.Other;

namespace Dbasic
{
	/// <summary>
	/// Summary description for CRunner.
	/// </summary>
	public class CRunner
	{
		/// <summary>
		/// MATH and STRING are the two values of the returnType flag passed through RunCode and its
		/// helpers. MATH (false) asks for a numeric result in vDouble, and the collected text is
		/// then evaluated as a formula. STRING (true) asks for the collected text only.
		/// </summary>
		private const bool MATH=false;
		private const bool STRING=true;
		private Form1 form1;

		/// <summary>
		/// A Place addresses this list by LineI and WordI. A WordI of -1 means "before the first
		/// word", so the next forward step reads word 0.
		/// </summary>
		public List<Line> lines;
		/// <summary>
		/// Shared by every sub. Words flagged CConstants.Global are read from globals.Reg or
		/// globals.Arrays instead of from the current sub's locals.
		/// </summary>
		public Locals globals;

		public Dbasic.Other.CHtControls htControls;

		/// <summary>
		/// Keys are module-qualified names built by FixModuleNames, such as "_main_app_start".
		/// StartSub's error handler casts the values to Place to find which sub failed.
		/// </summary>
		public Dictionary<string,Sub> htSubs;
		public Hashtable htLabels;
		/// <summary>
		/// Static, so every instance shares it. Numeric values are stored as en-US text, which lets
		/// dp parse them back unchanged.
		/// </summary>
		public static Hashtable htConstants=new Hashtable();
		public Hashtable htGeneralKW=new Hashtable();
		/// <summary>
		/// Maps keyword text to its slot in keyWords. That slot number is the Word.KeyWord value
		/// RunCode uses to dispatch Shmura words, so a new keyword needs the same number here and
		/// in keyWords.
		/// </summary>
		public Dictionary<string,int> htKeyWords=new Dictionary<string,int>();
		/// <summary>
		/// The constructor fills slots 1 to 138. Slots 8 ("sub") and 131 ("array") are set to null,
		/// and slots 0 and 139 are never assigned.
		/// </summary>
		public CkeyWords[] keyWords = new CkeyWords[140];

		/// <summary>
		/// Scratch state of the formula evaluator. cvrtStringToFormula sets numI (operand count),
		/// oprI and pMAX (highest priority seen), and calcFormula consumes them and resets pMAX to
		/// 0. RunCode calls the two back to back at endLoop, with no other formula work between
		/// them.
		/// </summary>
		private int numI;
		private int oprI;
		private int pMAX;

		public static readonly string VERSION="6.90";

			//--------Controls--------
		public Cbutton Cbutton;
		public CtextBox CtextBox;
		public Cform Cform;
		public CCombo CCombo;
		public CListBox CListBox;
		public CPanel CPanel;
		public CRadioBtn CRadioBtn;
		public CCheckBox CCheckBox;
		public CImage CImage;
		public CLabel CLabel;
		public CTimer CTimer;
		public CMenu CMenu;
		public COpenDialog COpenDialog;
		public CSaveDialog CSaveDialog;
		public CDateTime CDateTime;
		public CNumUpDown CNumUpDown;
		public CImageList CImageList;
		public CArrayList CArrayList;
		public CImageButton CImageButton;
		public CTable CTable;
		public CObject CObject;
		public CHashtable CHashtable;
		public CStack CStack;
		//--------Controls--------

		public Dbasic.EnhancedControls.CEnhancedForm mainForm;
		/// <summary>
		/// Base folder for relative names in BitmapFromString and LoadAssemblies. Path.Combine
		/// returns a rooted name unchanged, so absolute paths bypass it.
		/// </summary>
		public static string b4pDir="";

		//--------Keywords--------
		public bool blnReturnFlag=false;
		/// <summary>
		/// blnReturnFlag makes RunCode return at the next keyword or sub-call word, which unwinds
		/// nested evaluation. StartSub clears it when a sub starts, and when blnGotoFlag is also
		/// set it resumes at gotoPlace instead of leaving. blnQuitFlag is set alongside it when the
		/// program must stop for good.
		/// </summary>
		public bool blnExitFlag=false;
		public bool blnQuitFlag=false;
		public bool blnGotoFlag=false;
		/// <summary>
		/// Values are IStream objects. StartProgram and CloseProgram close every one before
		/// clearing the table.
		/// </summary>
		public Hashtable htStreams;
		/// <summary>
		/// Position of the return expression. After a return raises blnReturnFlag, StartSub
		/// evaluates the expression at this place into the sub's return value.
		/// </summary>
		public Place ReturnPlace;
		/// <summary>
		/// Sentinel meaning "no error label". StartSub compares locals.errorLabel with it before
		/// deciding whether to jump or rethrow.
		/// </summary>
		public static Place emptySpace=new Place(-1,-1);
		/// <summary>
		/// Maps each block opener to the word that closes it, for example "for" to "next".
		/// </summary>
		public Hashtable htLoops=new Hashtable();
		//--------Keywords--------

		public static CultureInfo cul = new CultureInfo("en-US",false);
		/// <summary>
		/// StartProgram resets these to "MM/dd/yyyy" and "HH:mm" on every run.
		/// </summary>
		public static string dateFormat;
		public static string timeFormat;

		public Microsoft.WindowsCE.Forms.InputPanel inputPanel;

		public CaseInsensitiveComparer caseNotCompare;

		public Comparer caseCompare;

		public Dbasic.Other.CCompareNumbers numbersCompare;

		//--------Tag--------
		public Hashtable htSharedProperties=new Hashtable();

		public Hashtable htClassInfo;

		public ArrayList alDesignText=new ArrayList();

		public ArrayList alAssembly=new ArrayList();

		public static int screenX=240,screenY=268;
		/// <summary>
		/// Cache of solved formulas. Each record is [operand count][record length] followed by
		/// triples (a, operator code, b). The Level of a formula's first word holds the index of
		/// the record's length cell. StartProgram replaces the list on every run.
		/// </summary>
		private ArrayList alFmla;
		/// <summary>
		/// StartProgram assigns this field directly; TransColor also updates foreBrush whenever it
		/// is set.
		/// </summary>
		private System.Drawing.Color transColor =System.Drawing.Color.Violet;

		public ArrayList alGotoWords;

		/// <summary>
		/// Operand and operator tables for cvrtStringToFormula and calcFormula, indexed from 1.
		/// Opr[k] is the operator between Num[k] and Num[k+1].
		/// </summary>
		private NUMtype[] Num = new NUMtype[60];
		private int[] Opr = new int[60];

		public  System.Text.ASCIIEncoding ae=new System.Text.ASCIIEncoding();

		//---------Run-------------
		public string objectsText;
		/// <summary>
		/// Carries a non-text result, such as a whole array or a bitmap, beside the returned
		/// string. RunCode clears it each time it moves to a new line.
		/// </summary>
		public object returnObject;

		/// <summary>
		/// The TransColor setter keeps this brush's color equal to the transparent color.
		/// </summary>
		public System.Drawing.SolidBrush foreBrush=new System.Drawing.SolidBrush(Color.Violet);
		/// <summary>
		/// Target StartSub resumes at when blnGotoFlag is set together with blnReturnFlag.
		/// </summary>
		public Place gotoPlace=new Place();

		public CBuildDesigner CBuildDesigner;
		public Dbasic.EnhancedControls.CEnhancedForm shownForm;

		//-------for ending-------

		public Thread tdRunning=null;
		/// <summary>
		/// Set by RunCode's general catch together with lastExceptionLine and lastExceptionPage,
		/// before the error is rethrown as a CException.
		/// </summary>
		public Exception lastException=null;
		public string[] nullVars=new string[0];
		public string[] modulesNames;
		/// <summary>
		/// Holds the "_module_" prefix while StartProgram builds each module's designer text.
		/// </summary>
		public static string currentModule;

		public static double scaleX=0;
		public static double scaleY=0;
		/// <summary>
		/// Scale factors applied by ScaleControls and SharedProperties; 1.0 on both axes means no
		/// scaling.
		/// </summary>
		public static double fixX=1.0;
		public static double fixY=1.0;

		public RegularVariable MakeRegularVariable(Type type)
		{
			return CkwDim.CreateRegularVariable(type);
		}

		public Dictionary<string,RegularVariable> MakeRegularDictionary()
		{
			return new Dictionary<string,RegularVariable>();
		}

#region debugging

		/// <summary>
		/// RunCode invokes this once per newly entered line when a handler is attached. The sender
		/// is the shared eventdata array (page name, display line, locals) and the args are null.
		/// The array is reused on each step, so a handler must copy anything it keeps.
		/// </summary>
		private System.EventHandler debugsteppedHandler;

		public event System.EventHandler debugstepped
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				debugsteppedHandler+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				debugsteppedHandler-=value;
			}
		}

#endregion debugging

		/// <summary>
		/// All keyword, constant and property tables are filled here, so a CRunner has to exist
		/// before StartProgram runs a program.
		/// </summary>
		public CRunner(Form1 form1)
		{
			this.form1=form1;
			newCRunner();
		}

		/// <summary>
		/// Builds the control helpers, keyword handlers and lookup tables, each helper receiving
		/// this runner so it can call back into RunCode.
		/// </summary>
		private void newCRunner()
		{
			inputPanel=new InputPanel();
			this.CBuildDesigner=new CBuildDesigner(this);

			Cbutton=new Dbasic.Controls.Cbutton(this);
			CtextBox=new Dbasic.Controls.CtextBox(this);
			Cform=new Dbasic.Controls.Cform(this);
			CCombo=new Dbasic.Controls.CCombo(this);
			CListBox=new Dbasic.Controls.CListBox(this);
			CPanel=new Dbasic.Controls.CPanel(this);
			CRadioBtn=new Dbasic.Controls.CRadioBtn(this);
			CCheckBox=new Dbasic.Controls.CCheckBox(this);
			CLabel=new Dbasic.Controls.CLabel(this);
			CImage=new Dbasic.Controls.CImage(this);
			CTimer=new Dbasic.Controls.CTimer(this);
			CMenu=new Dbasic.Controls.CMenu(this);
			COpenDialog=new Dbasic.Controls.COpenDialog(this);
			CSaveDialog=new Dbasic.Controls.CSaveDialog(this);
			CDateTime=new Dbasic.Controls.CDateTime(this);
			CNumUpDown=new Dbasic.Controls.CNumUpDown(this);
			CImageList=new Dbasic.Controls.CImageList(this);
			CArrayList=new Dbasic.Controls.CArrayList(this);
			CImageButton=new Dbasic.Controls.CImageButton(this);
			CTable=new Dbasic.Controls.CTable(this);
			CObject=new Dbasic.Controls.CObject(this);
			CHashtable=new Dbasic.Controls.CHashtable(this);
			CStack=new Dbasic.Controls.CStack(this);

			// Each number here is an index into keyWords. RunCode looks up keyWords[word.KeyWord],
			// so a keyword added here needs a matching handler at the same slot, below 140.
			htKeyWords.Add("if",1);
			htKeyWords.Add("select",2);
			htKeyWords.Add("do while",3);
			htKeyWords.Add("do until",4);
			htKeyWords.Add("for",5);
			htKeyWords.Add("do",6);
			htKeyWords.Add("dim",7);
			htKeyWords.Add("sub",8);
			htKeyWords.Add("exit",9);
			htKeyWords.Add("sin",10);
			htKeyWords.Add("cos",11);
			htKeyWords.Add("tan",12);
			htKeyWords.Add("addbutton",13);
			htKeyWords.Add("addtextbox",14);
			htKeyWords.Add("addform",15);
			htKeyWords.Add("addcombobox",16);
			htKeyWords.Add("addlistbox",17);
			htKeyWords.Add("addpanel",18);
			htKeyWords.Add("addradiobtn",19);
			htKeyWords.Add("addcheckbox",20);
			htKeyWords.Add("addimage",21);
			htKeyWords.Add("addlabel",22);
			htKeyWords.Add("addtimer",23);
			htKeyWords.Add("round",24);
			htKeyWords.Add("return",25);
			htKeyWords.Add("goto",26);
			htKeyWords.Add("doevents",27);
			htKeyWords.Add("strlength",28);
			htKeyWords.Add("strreplace",29);
			htKeyWords.Add("strindexof",30);
			htKeyWords.Add("strinsert",31);
			htKeyWords.Add("strremove",32);
			htKeyWords.Add("strat",33);
			htKeyWords.Add("strtolower",34);
			htKeyWords.Add("strtoupper",35);
			htKeyWords.Add("substring",36);
			htKeyWords.Add("fileopen",37);
			htKeyWords.Add("fileread",38);
			htKeyWords.Add("filereadtoend",39);
			htKeyWords.Add("filewrite",40);
			htKeyWords.Add("fileclose",41);
			htKeyWords.Add("fileexist",42);
			htKeyWords.Add("fileput",43);
			htKeyWords.Add("fileget",44);
			htKeyWords.Add("filedel",45);
			htKeyWords.Add("filecopy",46);
			htKeyWords.Add("filename",47);
			htKeyWords.Add("filedirname",48);
			htKeyWords.Add("filesize",49);
			htKeyWords.Add("appclose",50);
			htKeyWords.Add("asin",51);
			htKeyWords.Add("acos",52);
			htKeyWords.Add("atan",53);
			htKeyWords.Add("log",54);
			htKeyWords.Add("ln",55);
			htKeyWords.Add("int",56);
			htKeyWords.Add("max",57);
			htKeyWords.Add("min",58);
			htKeyWords.Add("abs",59);
			htKeyWords.Add("rnd",60);
			htKeyWords.Add("times",61);
			htKeyWords.Add("timem",62);
			htKeyWords.Add("timeh",63);
			htKeyWords.Add("date",64);
			htKeyWords.Add("now",65);
			htKeyWords.Add("dateformat",66);
			htKeyWords.Add("dateparse",67);
			htKeyWords.Add("dateadd",68);
			htKeyWords.Add("dateyear",69);
			htKeyWords.Add("datemonth",70);
			htKeyWords.Add("dateday",71);
			htKeyWords.Add("datedayofyear",72);
			htKeyWords.Add("datedayofweek",73);
			htKeyWords.Add("timehour",74);
			htKeyWords.Add("timeminute",75);
			htKeyWords.Add("timesecond",76);
			htKeyWords.Add("dated",77);
			htKeyWords.Add("datem",78);
			htKeyWords.Add("datey",79);
			htKeyWords.Add("time",80);
			htKeyWords.Add("timeformat",81);
			htKeyWords.Add("timeparse",82);
			htKeyWords.Add("timeadd",83);
			htKeyWords.Add("sound",84);
			htKeyWords.Add("waitcursor",85);
			htKeyWords.Add("chr",86);
			htKeyWords.Add("asc",87);
			htKeyWords.Add("format",88);
			htKeyWords.Add("control",89);
			htKeyWords.Add("addevent",90);
			htKeyWords.Add("sender",91);
			htKeyWords.Add("isnumber",92);
			htKeyWords.Add("isdigit",93);
			htKeyWords.Add("isletter",94);
			htKeyWords.Add("ispunctuation",95);
			htKeyWords.Add("not",96);
			htKeyWords.Add("shell",97);
			htKeyWords.Add("settransparentcolor",98);
			htKeyWords.Add("sip",99);
			htKeyWords.Add("errorlabel",100);
			htKeyWords.Add("sqrt",101);
			htKeyWords.Add("filegetbyte",102);
			htKeyWords.Add("fileputbyte",103);
			htKeyWords.Add("filesearch",104);
			htKeyWords.Add("dirsearch",105);
			htKeyWords.Add("apppath",106);
			htKeyWords.Add("strcompare",107);
			htKeyWords.Add("msgbox",108);
			htKeyWords.Add("addarraylist",109);
			htKeyWords.Add("addimagelist",110);
			htKeyWords.Add("direxist",111);
			htKeyWords.Add("dircreate",112);
			htKeyWords.Add("dirdel",113);
			htKeyWords.Add("cppc",114);
			htKeyWords.Add("addobject",115);
			htKeyWords.Add("rgb",116);
			htKeyWords.Add("arraylen",117);
			htKeyWords.Add("b4pobject",118);
			htKeyWords.Add("arraycopy",119);
			htKeyWords.Add("isnull",120);
			htKeyWords.Add("let",121);
			htKeyWords.Add("sleep",122);
			htKeyWords.Add("strsplit",123);
			htKeyWords.Add("addtable",124);
			htKeyWords.Add("controltype",125);
			htKeyWords.Add("getcontrols",126);
			htKeyWords.Add("callsub",127);
			htKeyWords.Add("addimagebutton",128);
			htKeyWords.Add("addnumupdown",129);
			htKeyWords.Add("getrgb",130);
			htKeyWords.Add("array",131);
			htKeyWords.Add("_FixRuntimeControlNames",132);
			htKeyWords.Add("senderfullname",133);
			htKeyWords.Add("screenscalex",134);
			htKeyWords.Add("screenscaley",135);
			htKeyWords.Add("addhashtable",136);
			htKeyWords.Add("addstack",137);
			htKeyWords.Add("fileflush",138);

			// Slots 1 to 6 are block keywords. RunCode does not replay a cached formula whose
			// first word carries one of these keyword numbers.
			keyWords[1]=new CkwIf(this);
			keyWords[2]=new CkwSelect(this);
			keyWords[3]=new CkwWhile(this);
			keyWords[4]=new CkwUntil(this);
			keyWords[5]=new CkwFor(this);
			keyWords[6]=new CkwDo(this);
			keyWords[7]=new CkwDim(this);
			// "sub" has no handler object, so slot 8 is left null.
			keyWords[8]=null;
			keyWords[9]=new CkwExit(this);
			keyWords[10]=new Dbasic.KeyWords.CMath.CkwSin(this);
			keyWords[11]=new Dbasic.KeyWords.CMath.CkwCos(this);
			keyWords[12]=new Dbasic.KeyWords.CMath.CkwTan(this);
			keyWords[13]=new Dbasic.KeyWords.AddObjects.CkwAddButton(this);
			keyWords[14]=new Dbasic.KeyWords.AddObjects.CkwAddTextBox(this);
			keyWords[15]=new Dbasic.KeyWords.AddObjects.CkwAddForm(this);
			keyWords[16]=new Dbasic.KeyWords.AddObjects.CkwAddCombo(this);
			keyWords[17]=new Dbasic.KeyWords.AddObjects.CkwAddListBox(this);
			keyWords[18]=new Dbasic.KeyWords.AddObjects.CkwAddPanel(this);
			keyWords[19]=new Dbasic.KeyWords.AddObjects.CkwAddRadioBtn(this);
			keyWords[20]=new Dbasic.KeyWords.AddObjects.CkwAddCheckBox(this);
			keyWords[21]=new Dbasic.KeyWords.AddObjects.CkwAddImage(this);
			keyWords[22]=new Dbasic.KeyWords.AddObjects.CkwAddLabel(this);
			keyWords[23]=new Dbasic.KeyWords.AddObjects.CkwAddTimer(this);
			keyWords[24]=new Dbasic.KeyWords.CMath.CkwRound(this);
			keyWords[25]=new CkwReturn(this);
			keyWords[26]=new CkwGoto(this);
			keyWords[27]=new CkwDoEvents(this);
			keyWords[28]=new Dbasic.KeyWords.CString.CkwStrLength(this);
			keyWords[29]=new Dbasic.KeyWords.CString.CkwStrReplace(this);
			keyWords[30]=new Dbasic.KeyWords.CString.CkwStrIndexOf(this);
			keyWords[31]=new Dbasic.KeyWords.CString.CkwStrInsert(this);
			keyWords[32]=new Dbasic.KeyWords.CString.CkwStrRemove(this);
			keyWords[33]=new Dbasic.KeyWords.CString.CkwStrAt(this);
			keyWords[34]=new Dbasic.KeyWords.CString.CkwStrToLower(this);
			keyWords[35]=new Dbasic.KeyWords.CString.CkwStrToUpper(this);
			keyWords[36]=new Dbasic.KeyWords.CString.CkwSubString(this);
			keyWords[37]=new Dbasic.KeyWords.CFiles.CkwFileOpen(this);
			keyWords[38]=new Dbasic.KeyWords.CFiles.CkwFileRead(this);
			keyWords[39]=new Dbasic.KeyWords.CFiles.CkwFileReadToEnd(this);
			keyWords[40]=new Dbasic.KeyWords.CFiles.CkwFileWrite(this);
			keyWords[41]=new Dbasic.KeyWords.CFiles.CkwFileClose(this);
			keyWords[42]=new Dbasic.KeyWords.CFiles.CkwFileExist(this);
			keyWords[43]=new Dbasic.KeyWords.CFiles.CkwFilePut(this);
			keyWords[44]=new Dbasic.KeyWords.CFiles.CkwFileGet(this);
			keyWords[45]=new Dbasic.KeyWords.CFiles.CkwFileDel(this);
			keyWords[46]=new Dbasic.KeyWords.CFiles.CkwFileCopy(this);
			keyWords[47]=new Dbasic.KeyWords.CFiles.CkwFileName(this);
			keyWords[48]=new Dbasic.KeyWords.CFiles.CkwFileDirName(this);
			keyWords[49]=new Dbasic.KeyWords.CFiles.CkwFileSize(this);
			keyWords[50]=new CkwAppClose(this);
			keyWords[51]=new Dbasic.KeyWords.CMath.CkwASin(this);
			keyWords[52]=new Dbasic.KeyWords.CMath.CkwACos(this);
			keyWords[53]=new Dbasic.KeyWords.CMath.CkwATan(this);
			keyWords[54]=new Dbasic.KeyWords.CMath.CkwLog(this);
			keyWords[55]=new Dbasic.KeyWords.CMath.CkwLN(this);
			keyWords[56]=new Dbasic.KeyWords.CMath.CkwInt(this);
			keyWords[57]=new Dbasic.KeyWords.CMath.CkwMax(this);
			keyWords[58]=new Dbasic.KeyWords.CMath.CkwMin(this);
			keyWords[59]=new Dbasic.KeyWords.CMath.CkwAbs(this);
			keyWords[60]=new Dbasic.KeyWords.CkwRnd(this);
			keyWords[61]=new Dbasic.KeyWords.Time.CkwTimeS(this);
			keyWords[62]=new Dbasic.KeyWords.Time.CkwTimeM(this);
			keyWords[63]=new Dbasic.KeyWords.Time.CkwTimeH(this);
			keyWords[64]=new Dbasic.KeyWords.Time.CkwDate(this);
			keyWords[65]=new Dbasic.KeyWords.Time.CkwDateNow(this);
			keyWords[66]=new Dbasic.KeyWords.Time.CkwDateFormat(this);
			keyWords[67]=new Dbasic.KeyWords.Time.CkwDateParse(this);
			keyWords[68]=new Dbasic.KeyWords.Time.CkwDateAdd(this);
			keyWords[69]=new Dbasic.KeyWords.Time.CkwDateYear(this);
			keyWords[70]=new Dbasic.KeyWords.Time.CkwDateMonth(this);
			keyWords[71]=new Dbasic.KeyWords.Time.CkwDateDay(this);
			keyWords[72]=new Dbasic.KeyWords.Time.CkwDateDayOfYear(this);
			keyWords[73]=new Dbasic.KeyWords.Time.CkwDateDayOfWeek(this);
			keyWords[74]=new Dbasic.KeyWords.Time.CkwTimeHour(this);
			keyWords[75]=new Dbasic.KeyWords.Time.CkwTimeMinute(this);
			keyWords[76]=new Dbasic.KeyWords.Time.CkwTimeSecond(this);
			keyWords[77]=new Dbasic.KeyWords.Time.CkwDateD(this);
			keyWords[78]=new Dbasic.KeyWords.Time.CkwDateM(this);
			keyWords[79]=new Dbasic.KeyWords.Time.CkwDateY(this);
			keyWords[80]=new Dbasic.KeyWords.Time.CkwTime(this);
			keyWords[81]=new Dbasic.KeyWords.Time.CkwTimeFormat(this);
			keyWords[82]=new Dbasic.KeyWords.Time.CkwTimeParse(this);
			keyWords[83]=new Dbasic.KeyWords.Time.CkwTimeAdd(this);
			keyWords[84]=new CkwSound(this);
			keyWords[85]=new CkwWaitCursor(this);
			keyWords[86]=new Dbasic.KeyWords.CString.CkwChr(this);
			keyWords[87]=new Dbasic.KeyWords.CString.CkwAsc(this);
			keyWords[88]=new Dbasic.KeyWords.CString.CkwFormat(this);
			keyWords[89]=new CkwControl(this);
			keyWords[90]=new CkwAddEvent(this);
			keyWords[91]=new CkwSender(this);
			keyWords[92]=new Dbasic.KeyWords.CString.CkwIsNumber(this);
			keyWords[93]=new Dbasic.KeyWords.CString.CkwIsDigit(this);
			keyWords[94]=new Dbasic.KeyWords.CString.CkwIsLetter(this);
			keyWords[95]=new Dbasic.KeyWords.CString.CkwIsPunctuation(this);
			keyWords[96]=new CkwNot(this);
			keyWords[97]=new CkwShell(this);
			keyWords[98]=new CkwSetTransparentColor(this);
			keyWords[99]=new CkwSIP(this);
			keyWords[100]=new CkwErrorLabel(this);
			keyWords[101]=new Dbasic.KeyWords.CMath.CkwSqrt(this);
			keyWords[102]=new Dbasic.KeyWords.CFiles.CkwFileGetByte(this);
			keyWords[103]=new Dbasic.KeyWords.CFiles.CkwFilePutByte(this);
			keyWords[104]=new Dbasic.KeyWords.CFiles.CkwFileSearch(this);
			keyWords[105]=new Dbasic.KeyWords.CFiles.CkwDirSearch(this);
			keyWords[106]=new Dbasic.KeyWords.CFiles.CkwAppPath(this);
			keyWords[107]=new Dbasic.KeyWords.CString.CkwStrCompare(this);
			keyWords[108]=new CkwMsgbox(this);
			keyWords[109]=new Dbasic.KeyWords.AddObjects.CkwAddArrayList(this);
			keyWords[110]=new Dbasic.KeyWords.AddObjects.CkwAddImageList(this);
			keyWords[111]=new Dbasic.KeyWords.CFiles.CkwDirExist(this);
			keyWords[112]=new Dbasic.KeyWords.CFiles.CkwDirCreate(this);
			keyWords[113]=new Dbasic.KeyWords.CFiles.CkwDirDel(this);
			keyWords[114]=new CkwCPPC(this);
			keyWords[115]=new Dbasic.KeyWords.AddObjects.CkwAddObject(this);
			keyWords[116]=new CkwRGB(this);
			keyWords[117]=new CkwArrayLen(this);
			keyWords[118]=new CkwB4PObject(this);
			keyWords[119]=new CkwArrayCopy(this);
			keyWords[120]=new CkwIsNull(this);
			keyWords[121]=new CkwLet(this);
			keyWords[122]=new CkwSleep(this);
			keyWords[123]=new Dbasic.KeyWords.CString.CkwStrSplit(this);
			keyWords[124]=new Dbasic.KeyWords.AddObjects.CkwAddTable(this);
			keyWords[125]=new CkwControlType(this);
			keyWords[126]=new CkwGetControls(this);
			keyWords[127]=new CkwCallSub(this);
			keyWords[128]=new Dbasic.KeyWords.AddObjects.CkwAddImageButton(this);
			keyWords[129]=new Dbasic.KeyWords.AddObjects.CkwAddNumUpDown(this);
			keyWords[130]=new CkwGetRGB(this);
			// "array" likewise has no handler object in slot 131.
			keyWords[131]=null;
			keyWords[132]=new Dbasic.KeyWords.AddObjects.CkwFixRuntimeControlsName(this);
			keyWords[133]=new CkwSenderFullName(this);
			keyWords[134]=new CkwScreenScaleX(this);
			keyWords[135]=new CkwScreenScaleY(this);
			keyWords[136]=new Dbasic.KeyWords.AddObjects.CkwAddHashtable(this);
			keyWords[137]=new Dbasic.KeyWords.AddObjects.CkwAddStack(this);
			keyWords[138]=new Dbasic.KeyWords.CFiles.CkwFileFlush(this);
			htLoops.Add("sub","end sub");
			htLoops.Add("for","next");
			htLoops.Add("if","end if");
			htLoops.Add("do while","loop");
			htLoops.Add("do until","loop");
			htLoops.Add("do","loop");
			htLoops.Add("select","end select");

			// Used as a set of reserved words; each value simply repeats its key.
			htGeneralKW.Add("case","case");
			htGeneralKW.Add("to","to");
			htGeneralKW.Add("end","end");
			htGeneralKW.Add("then","then");
			htGeneralKW.Add("else","else");
			htGeneralKW.Add("next","next");
			htGeneralKW.Add("step","step");
			htGeneralKW.Add("else if","else if");
			htGeneralKW.Add("loop","loop");
			htGeneralKW.Add("while","while");
			htGeneralKW.Add("until","until");
			htGeneralKW.Add("or","or");
			htGeneralKW.Add("and","and");
			htGeneralKW.Add("as","as");
			htGeneralKW.Add("type","type");
			htGeneralKW.Add("private","private");
			htGeneralKW.Add("public","public");
			htGeneralKW.Add("byref","byref");
			htGeneralKW.Add("byval","byval");

			// Booleans are lowercase text. This matches what SharedProperties returns for visible
			// and enabled, and it is accepted by bool.Parse in Condition.
			htConstants.Add("true",new Constant("true",Word.SugMila.Mahrozet));
			htConstants.Add("false",new Constant("false",Word.SugMila.Mahrozet));

			// Colors are stored as their ARGB integer in text. For example, opaque red is
			// 0xFFFF0000, which as an int is -65536, and GetColor turns it back with
			// Color.FromArgb(int).
			htConstants.Add("cred",new Constant((Color.Red.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cblue",new Constant((Color.Blue.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cyellow",new Constant((Color.Yellow.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cgreen",new Constant((Color.Green.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cpurple",new Constant((Color.Purple.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cblack",new Constant((Color.Black.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cbrown",new Constant((Color.Brown.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cwhite",new Constant((Color.White.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cpink",new Constant((Color.Pink.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cgray",new Constant((Color.Gray.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cbeige",new Constant((Color.Beige.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("ccyan",new Constant((Color.Cyan.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("corange",new Constant((Color.Orange.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("csilver",new Constant((Color.Silver.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cgold",new Constant((Color.Gold.ToArgb()).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cpi",new Constant((Math.PI).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("ce",new Constant((Math.E).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("crlf",new Constant("\r\n",Word.SugMila.Mahrozet));
			htConstants.Add("ctab",new Constant("\t",Word.SugMila.Mahrozet));
			htConstants.Add("cleftkey",new Constant(((int)Keys.Left).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("crightkey",new Constant(((int)Keys.Right).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cupkey",new Constant(((int)Keys.Up).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cdownkey",new Constant(((int)Keys.Down).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmiddlekey",new Constant((13).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("version",new Constant(VERSION,Word.SugMila.Mahrozet));
			htConstants.Add("cwrite",new Constant("1",Word.SugMila.Mahrozet));
			htConstants.Add("cread",new Constant("0",Word.SugMila.Mahrozet));
			htConstants.Add("crandom",new Constant("2",Word.SugMila.Mahrozet));
			htConstants.Add("eof",new Constant("@eof@",Word.SugMila.Mahrozet));
			htConstants.Add("cstretchimage",new Constant("cstretchimage",Word.SugMila.Mahrozet));
			htConstants.Add("cnormalimage",new Constant("cnormalimage",Word.SugMila.Mahrozet));
			htConstants.Add("ccenterimage",new Constant("ccenterimage",Word.SugMila.Mahrozet));
			htConstants.Add("cyes",new Constant(((int)DialogResult.Yes).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cno",new Constant(((int)DialogResult.No).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("ccancel",new Constant(((int)DialogResult.Cancel).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cabort",new Constant(((int)DialogResult.Abort).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cretry",new Constant(((int)DialogResult.Retry).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cok",new Constant(((int)DialogResult.OK).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cignore",new Constant(((int)DialogResult.Ignore).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxok",new Constant(((int)MessageBoxButtons.OK).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxabortretryignore",new Constant(((int)MessageBoxButtons.AbortRetryIgnore).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxokcancel",new Constant(((int)MessageBoxButtons.OKCancel).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxretrycancel",new Constant(((int)MessageBoxButtons.RetryCancel).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxyesno",new Constant(((int)MessageBoxButtons.YesNo).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxyesnocancel",new Constant(((int)MessageBoxButtons.YesNoCancel).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxasterisk",new Constant(((int)MessageBoxIcon.Asterisk).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxexclamation",new Constant(((int)MessageBoxIcon.Exclamation).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxhand",new Constant(((int)MessageBoxIcon.Hand).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxnone",new Constant(((int)MessageBoxIcon.None).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cmsgboxquestion",new Constant(((int)MessageBoxIcon.Question).ToString(cul),Word.SugMila.Mispar));
			// The TimeSpan tick counts, such as 864000000000 per day, are stored as text numbers
			// for date arithmetic in scripts.
			htConstants.Add("cticksperday",new Constant((TimeSpan.TicksPerDay).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cticksperhour",new Constant((TimeSpan.TicksPerHour).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cticksperminute",new Constant((TimeSpan.TicksPerMinute).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("ctickspersecond",new Constant((TimeSpan.TicksPerSecond).ToString(cul),Word.SugMila.Mispar));
			htConstants.Add("cppc",new Constant("true",Word.SugMila.Mahrozet));
			// "ccaseunsensitive" and "ccaseinsensitive" both hold 1, so either spelling selects
			// the same mode.
			htConstants.Add("ccasesensitive",new Constant("0",Word.SugMila.Mispar));
			htConstants.Add("ccaseunsensitive",new Constant("1",Word.SugMila.Mispar));
			htConstants.Add("ccaseinsensitive",new Constant("1",Word.SugMila.Mispar));
			htConstants.Add("cnumbers",new Constant("2",Word.SugMila.Mispar));
			htConstants.Add("cstring",new Constant("1",Word.SugMila.Mispar));
			htConstants.Add("cnumber",new Constant("2",Word.SugMila.Mispar));
			htConstants.Add("cascii",new Constant("cascii",Word.SugMila.Mahrozet));
			htConstants.Add("cappend",new Constant("cappend",Word.SugMila.Mahrozet));

			// Only the keys matter: they name the properties that SharedProperties handles for the
			// standard controls.
			htSharedProperties.Add("text",null);
			htSharedProperties.Add("left",null);
			htSharedProperties.Add("top",null);
			htSharedProperties.Add("width",null);
			htSharedProperties.Add("height",null);
			htSharedProperties.Add("visible",null);
			htSharedProperties.Add("enabled",null);
			htSharedProperties.Add("focus",null);
			htSharedProperties.Add("bringtofront",null);
			htSharedProperties.Add("color",null);
			htSharedProperties.Add("fontcolor",null);
			htSharedProperties.Add("fontsize",null);
			htSharedProperties.Add("refresh",null);
			htSharedProperties.Add("dispose",null);
			htSharedProperties.Add("name",null);
		}

		/// <summary>
		/// Parses with the en-US culture; the second argument is ignored. Any parse failure,
		/// including null input, is rethrown as an Exception naming the text, for example "Error
		/// parsing abc as a number.".
		/// </summary>
		public double dp(string s,object ignored)
		{
			try
			{
				return double.Parse(s,cul);
			}
			catch
			{
				throw new Exception("Error parsing "+(s==null ? "null" : s)+" as a number.");
			}
		}

		/// <summary>
		/// Entry point for evaluating the expression after place. If the next word is a single
		/// immediate variable or literal, its value is returned at once without building a formula;
		/// otherwise the work goes to the full overload with an empty builder.
		/// </summary>
		public RunReturn RunCode(Place place,bool returnType,
			 bool stopAtEndOfLine,
			 ref Locals locals)
		{
			Line line=lines[place.LineI];

			// The fast path applies only when at least one word remains after place and that word
			// carries the Immediate flag.
			if(place.WordI>-1 && place.WordI<line.words.Count-1)
			{
				Word immdWord=line.words[place.WordI+1];

				if((immdWord.KeyWord & CConstants.Immediate)==CConstants.Immediate)
				{
					if(immdWord.sugMila==Word.SugMila.Mishtane 
						  || immdWord.sugMila==Word.SugMila.Mahrozet
						  || immdWord.sugMila==Word.SugMila.Mispar)
					{
						place.WordI=place.WordI+1;
						RegularVariable variable;
						if(immdWord.sugMila==Word.SugMila.Mishtane)
						{
							if((immdWord.KeyWord & CConstants.Global)==CConstants.Global)
							{
								// Globals use the dictionary indexer, so a name that is not
								// registered throws KeyNotFoundException, which RunCode reports.
								variable=globals.Reg[immdWord.Value];
							}
							else
							{
								bool found=locals.Reg.TryGetValue(immdWord.Value,out variable);
								if(Form1.blnCheckUnassigned && !found)
								{
									throw new Exception("Variable: "+ReturnFullName(immdWord.Value)+" was not assigned any value.");
								}
								// An unassigned local reads as an empty string, unless
								// Form1.blnCheckUnassigned makes it an error.
								if(!found)
									variable=new RegularString("");
							}
							if(returnType==false)
								return new RunReturn(place,variable.ToStringValue(),variable.ToDoubleValue(),immdWord);
							else
								return new RunReturn(place,variable.ToStringValue(),0,immdWord);
						}
						else
						{
							string setValue=immdWord.Value;
							if(returnType==false)
							{
								// In numeric mode an empty literal counts as 0, so "" yields
								// vString "0" and vDouble 0.
								if(setValue=="" || setValue==null)
								{
									setValue="0";
								}
								return new RunReturn(place,setValue,dp(setValue,cul),immdWord);
							}
							else
							{
								if(setValue==null)
								{
									setValue="";
								}
								return new RunReturn(place,setValue,0,immdWord);
							}
						}
					}
				}
			}
			// A caller that needs a value (stopAtEndOfLine) gets "missing parameter" when nothing
			// follows place on the line.
			if(place.WordI>=line.words.Count-1)
			{
				if(stopAtEndOfLine)
					throw new Exception("Syntax error (missing parameter).");
			}

			// Both branches make the same call; the -1 means there is no formula start carried
			// over from a string context.
			if(returnType==true)
				return RunCode(place,returnType,stopAtEndOfLine,new StringBuilder(),
					-1,ref locals);
			else
				return RunCode(place,returnType,stopAtEndOfLine,new StringBuilder(),
					-1,ref locals);
		}
		/// <summary>
		/// Reused on every debug step so no new array is allocated per line.
		/// </summary>
		private object[] eventdata=new object[3];
		//Most important function. runs the commands in the instruction line
		public RunReturn RunCode(Place place,bool returnType,
			bool stopAtEndOfLine,
			StringBuilder s,int firstWordPlaceFromSTRING,
			ref Locals locals)
		{
			// Walks words from place onward. Literals, keywords, controls, sub calls and variables
			// append their text to s, and each operator either extends the numeric text (MATH) or
			// triggers a numeric re-evaluation of the last operand (STRING). The loop stops at a
			// general word, an unmatched ")", a "&" in MATH mode, or the end of the line when
			// stopAtEndOfLine is set. At endLoop a MATH result is computed from s by direct
			// parsing, cached replay or fresh formula solving.
			try
			{
				Line line=default(Line);
				string returnString=null;
				double v=0;
				int parenthesis=0;
				// Index of the first word of the current formula. The cache Level is stored on
				// that word, so it must point at the formula's start.
				int fmlaFirstPlace=place.WordI+1;
				Word word=default(Word);
				bool firstStage=false;
				double[] sNum=null;
				bool specialTrick=false;
				int sNumI=2;

				// A STRING caller that hit an operator passes the start of its current "&"
				// segment, so the numeric sub-evaluation caches its Level on that word.
				if(returnType==false && firstWordPlaceFromSTRING>0)
					fmlaFirstPlace=firstWordPlaceFromSTRING;

				while(true)
				{
					// Running past the last line simply ends evaluation.
					if(place.LineI>=lines.Count)
						break;

					line=lines[place.LineI];

					//-------Debugging-------
					if(debugsteppedHandler!=null)
					{
						// Fires once per line change, not once per word.
						if(place.LineI!=lastLineI)
						{
							eventdata[0]=line.page.nameToLower;
							eventdata[1]=line.displayLine;
							eventdata[2]=locals;
							debugsteppedHandler(eventdata,null);
							lastLineI=place.LineI;
						}
					}
					//-------Debugging-------

					while(place.WordI<line.words.Count-1)
					{
						place.WordI=place.WordI+1;
						word=line.words[place.WordI];

						if(firstStage==false)
						{
							firstStage=true;
							// A positive Level means this formula was solved before and its steps
							// are in alFmla. Unless the first word is one of the block keywords 1
							// to 6, the operands are collected straight into sNum and the solved
							// steps replayed, skipping text parsing.
							if(word.Level>0)	//Means this is a formula
							{
								if(word.KeyWord==0 || word.KeyWord>6)
								{
									// alFmla[Level-1] is the cached operand count. With 4 operands
									// sNum gets 5 slots; slot 1 is the implicit leading 0 that
									// cvrtStringToFormula adds, so real operands fill from index
									// 2.
									sNum=new double[(int)alFmla[word.Level-1]+1];
									sNum[1]=0;
									returnType=MATH;
									specialTrick=true;
								}
							}
						}
						switch(word.sugMila)
						{
							// A general word such as "then" or "to" ends the expression. Stepping
							// back leaves it for the caller to read.
							case Word.SugMila.Klali:
							{
								place.WordI=place.WordI-1;
								goto endLoop;
							}
							case Word.SugMila.Mahrozet:
							{
								returnString=word.Value;
								s.Append(returnString);

								if(specialTrick)
									sNum[sNumI++]=dp(returnString,cul);
								break;
							}
							case Word.SugMila.Mispar:
							{
								if(specialTrick)
									sNum[sNumI++]=dp(word.Value,cul);
								returnString=word.Value;
								s.Append(returnString);
								break;
							}
							case Word.SugMila.Peula:
							{
								// In MATH mode "&" ends the numeric part. The formula's first word
								// is marked Level -3 so this partial formula is never cached, and
								// stepping back hands the "&" to the enclosing STRING evaluation.
								if(word.Value=="&")
								{
									if(returnType==MATH)
									{
										Word w=GetWord(place.LineI,fmlaFirstPlace);

										w.Level=-3;
										lines[place.LineI].words[fmlaFirstPlace]=w;

										place.WordI=place.WordI-1;
										goto endLoop;
									}
									//if returnType is string since the word before was"&" then  place is after it, pointing to the first place of a potential formula.
									fmlaFirstPlace=place.WordI+1;
									// No operand follows yet, so a minus after "&" is a sign, not the end of the text before it.
									returnString=null;
								}
								else
								{
									// "(" is counted only in MATH mode, since in STRING mode it
									// starts a numeric sub-evaluation instead. A ")" that drives
									// the count below zero belongs to an enclosing construct such
									// as an argument list, so evaluation stops in front of it.
									if(word.Value=="(" && returnType==MATH)
										parenthesis++;
									else if(word.Value==")")
										parenthesis--;
									if(parenthesis<0)
									{
										place.WordI=place.WordI-1;
										goto endLoop;
									}
									if(returnType==MATH)
									{
										returnString=word.Value;

										// A minus at the start or right after "(" is a sign. It
										// becomes "0-", and in replay mode a 0 operand is pushed,
										// matching the leading 0 the formula text gets.
										if(word.Value=="-")
										{
											if(s.Length==0 || s[s.Length-1]=='(')
											{
												returnString="0-";
												if(specialTrick)
													sNum[sNumI++]=0;
											}
										}
										// cvrtStringToFormula rewrites "-(" as "-1*(", which adds
										// an operand 1. Replay has to push that same 1 to keep
										// sNum aligned with the cached triples.
										if(specialTrick && word.Value=="(" 
											   && s.Length>0 && s[s.Length-1]=='-')
										{
											sNum[sNumI++]=1;
										}
										s.Append(returnString);
									}
									else
									{
										// In STRING mode an operator turns the last operand into a
										// numeric formula. For example, in "a" & 2+3, s is "a2"
										// when "+" arrives: "2" is removed, a MATH call starts
										// with "2+" and reads "3", and s becomes "a5". An empty
										// operand counts as "0". A "(" is stepped back over so the
										// inner call reads it, and its text is dropped from the
										// seed.
										if(word.Value=="(")
										{
											returnString=null;
											place.WordI=place.WordI-1;
											word.Value=null;
										}
										else if(returnString==null || returnString=="")
										{
											returnString="0";
										}
										else
										{
											s.Remove(s.Length-returnString.Length,returnString.Length);
										}
										RunReturn rTf=RunCode(place,MATH,true,new StringBuilder(returnString+word.Value),
											fmlaFirstPlace,ref locals);
										returnString=rTf.vDouble.ToString(cul);
										place=rTf.place;
										line=lines[place.LineI];
										s.Append(returnString);
									}
								}
								break;
							}
							case Word.SugMila.Shmura:
							{
								// Keyword handlers advance place themselves and return the place
								// they stopped at. An exit or return raised inside one stops this
								// evaluation at once.
								MethodReturn mr=keyWords[word.KeyWord].Run(place,ref locals);

								if(blnExitFlag || blnReturnFlag)
								{
									return new RunReturn(place,"",0,default(Word));
								}
								place=mr.place;
								returnString=mr.vString;
								s.Append( returnString);
								line=lines[place.LineI];

								if(specialTrick)
									sNum[sNumI++]=dp(returnString,cul);
								break;
							}
							case Word.SugMila.Pakad:
							{
								// Control words are looked up by name in htControls. The Assign
								// flag tells the control helper whether it is being set (followed
								// by "=") or read.
								Dbasic.Controls.CControls cCtl=((WrapControl)htControls[word.Value]).cControl;
								bool assign=(word.KeyWord & CConstants.Assign)==CConstants.Assign;
								MethodReturn methodR=cCtl.Run(word.Value,place,assign,ref locals);
								place=methodR.place;
								returnString=methodR.vString;
								s.Append(returnString);
								line=lines[place.LineI];

								if(specialTrick)
									sNum[sNumI++]=dp(returnString,cul);
								break;
							}
							case Word.SugMila.SubCall:
							{
								// A pending return aborts before the call, so no further sub runs
								// while unwinding.
								if(blnReturnFlag)
								{
									return new RunReturn(place,"",0,default(Word));
								}

								if(htControls.Contains(word.Value))
									throw new Exception("A Control and a Sub cannot share the same name: "+word.Value);

								Dictionary<string,RegularVariable> localsReg=new Dictionary<string,RegularVariable>();
								Sub sub=htSubs[word.Value];
								// Parameters are read in order. Each must be preceded by "(" or
								// ",", and after the last one a ")" is required, so a wrong
								// argument count fails on one of these checks.
								if(sub.varsNames.Count>0)
								{
									//Check if valid number of parameters is passed to the Sub
									for(int k=0;k<sub.parametersTypes.Count;k++)
									{
										if("(,".IndexOf(nextWord(true,ref place).Value)==-1)
											throw new Exception("Invalid number of parameters.");
										RegularVariable value;
										// A by-reference argument must be a single immediate
										// variable. The sub receives that same variable object, so
										// its assignments reach the caller. A missing local is
										// created with the parameter's type, and any type mismatch
										// is an error.
										if(sub.byrefs[k])
										{
											Word var=nextWord(true,ref place);
											if(var.sugMila!=Word.SugMila.Mishtane || (var.KeyWord & CConstants.Immediate)!=CConstants.Immediate)
												throw new Exception("Only regular variables can be passed by reference.");
											if((var.KeyWord & CConstants.Global)==CConstants.Global)
												value=globals.Reg[var.Value];
											else if(!locals.Reg.TryGetValue(var.Value,out value))
											{
												//If the variable doesn't exist, it is created automatically.
												value=CkwDim.CreateRegularVariable(sub.parametersTypes[k]);
												locals.Reg.Add(var.Value,value);
											}
											//Check for correct variable type.
											if(value.VariableType!=sub.parametersTypes[k])
												throw new Exception("Variable type does not match parameter type.");
										}
										else
										{
											//Create intermediate variable that holds result.
											value=CkwDim.CreateRegularVariable(sub.parametersTypes[k]);
											// A by-value argument is evaluated into a fresh
											// variable of the parameter's type, so the sub cannot
											// affect the caller's expression.
											CkwLet.AssignFromRunCode(this,value,ref place,locals);
										}
										localsReg.Add(sub.varsNames[k],value);
									}

									if(nextWord(true,ref place).Value!=")")
									{
										throw new Exception("Invalid number of parameters.");
									}
								}

								// The sub runs in its own locals built from localsReg, and its
								// return value's text becomes this word's value.
								returnString=StartSub(sub.place,localsReg,sub).ToStringValue();
								s.Append(returnString);

								if(specialTrick)
									sNum[sNumI++]=dp(returnString,cul);
								break;
							}
							case Word.SugMila.Mishtane:
							{
								RegularVariable var=null;

								// A variable flagged for assignment is handled by the let keyword
								// (slot 121), which needs to start at the word before the
								// variable.
								if((word.KeyWord & CConstants.Assign)==CConstants.Assign)
								{
									place.WordI=place.WordI-1;
									MethodReturn mr=keyWords[121].Run(place,ref locals);
									place=mr.place;
									returnString=mr.vString;
									s.Append( returnString);
									line=lines[place.LineI];
								}
								else
								{
									if((word.KeyWord & CConstants.Global)==CConstants.Global)
									{
										if((word.KeyWord & CConstants.Array)==CConstants.Array)
										{
											// Global arrays read their index expressions here, and
											// place moves past the closing ")".
											returnString=GetArray(ref place,ref locals,word.Value);
										}
										else
										{
											var=globals.Reg[word.Value];
											returnString=var.ToStringValue();
										}
									}
									else
									{
										bool found=locals.Reg.TryGetValue(word.Value,out var);
										if(Form1.blnCheckUnassigned && !found)
										{
											throw new Exception("Variable: "+ReturnFullName(word.Value)+" was not assigned any value.");
										}
										returnString=var!=null?var.ToStringValue():"";
									}
									// An empty variable counts as "0" in numeric mode but stays
									// empty in STRING mode.
									if(returnString=="" || returnString==null)
									{
										if(returnType==false)
											returnString="0";
									}
									s.Append( returnString);
								}
								// When the variable object is at hand its double is used directly;
								// otherwise the text (from an array or empty local) is parsed.
								if(specialTrick)
								{
									if(var!=null)
									{
										sNum[sNumI++]=var.ToDoubleValue();
									}
									else
									{
										sNum[sNumI++]=dp(returnString,cul);
									}
								}
								break;
							}
							case Word.SugMila.Tavit:
							{
								break;
							}
						}
					}
					// Single-line callers stop here. Otherwise evaluation continues with the first
					// word of the next line.
					if(stopAtEndOfLine)
						goto endLoop;
					place.WordI=-1;
					returnObject=null;//If returnObject is not reset in the next sub or if it is not changed it will still have a value.
					place.LineI=place.LineI+1;
				}
// A Level of -2 means this formula was found earlier to be a single number, so the text is parsed
// directly.
endLoop:
				if(returnType==MATH)
				{
					// The builder text is the formula in infix form, for example "0-2*3".
					string sReg=s.ToString();
					Word fmlaFirstWord=GetWord(place.LineI,fmlaFirstPlace);

					if(fmlaFirstWord.Level==-2)
					{
						v=dp(sReg,cul);
					}
					else if(specialTrick==true)
					{
						// Replays the cached triples on the collected operands and returns at
						// once.
						v=calcSolvedFormula(fmlaFirstWord.Level,sNum);
						return new RunReturn(place,v.ToString(cul),v,word);
					}
					else if(cvrtStringToFormula(sReg))
					{
						// not .IndexOf("e") since an e can be part of an exponent
						if(fmlaFirstWord.Level==0 && sReg.ToLower(cul).IndexOf("e")==-1)
						{
							// The record's length cell will sit at alFmla.Count+1 once
							// calcFormula(true) reserves two header cells, so that index is stored
							// as the Level. For example, with 10 cells cached the header goes at
							// 10 and Level becomes 11.
							fmlaFirstWord.Level=alFmla.Count+1;
							lines[place.LineI].words[fmlaFirstPlace]=fmlaFirstWord;
							v=calcFormula(true);
						}
						else
						{
							// Formulas with Level -3 or already cached, and text that contains an
							// exponent, are solved without being stored. An exponent adds an F/f
							// operator, so the operand layout depends on the values.
							v=calcFormula(false);
						}
					}
					else
					{
						// cvrtStringToFormula found no operator, so the word is marked -2 and
						// later passes skip formula conversion.
						fmlaFirstWord.Level=-2;
						lines[place.LineI].words[fmlaFirstPlace]=fmlaFirstWord;
						v=dp(sReg,cul);
					}
				}
				return new RunReturn(place,s.ToString(),v,word);
			}
			catch(CException ce)
			{
				// A CException is already formatted by ThrowError, so it passes up unchanged and
				// is not wrapped again.
				throw(ce);
			}
			catch(Exception e)
			{
				// Recorded for the host before the message is turned into a CException.
				lastException=e;
				lastExceptionLine=lines[place.LineI].displayLine;
				lastExceptionPage=lines[place.LineI].page.nameToLower;

				// Errors raised inside reflected calls arrive wrapped, so the inner message is
				// shown instead.
				if(e is TargetInvocationException && e.InnerException!=null)
				{
					ThrowError(e.InnerException.Message,place.LineI);
				}
				// ThrowError always throws, so the return below is never reached.
				ThrowError(e.Message,place.LineI);
				return default(RunReturn);
			}
		}
		public int lastLineI;
		public int lastExceptionLine;
		public string lastExceptionPage;
		/// <summary>
		/// Runs a sub body from the line after its header until "end sub". It jumps to gotoPlace on
		/// a goto and to the error label on a failure when one is set. An unhandled failure is
		/// shown by ShowError, and then the default return value is returned.
		/// </summary>
		public RegularVariable StartSub(Place subsPlace,
			 Dictionary<string,RegularVariable> localsReg,Sub currentSub)
		{
			// The return value starts as a fresh variable of the sub's return type, or string when
			// there is no Sub. It stays at that default unless a return assigns it.
			RegularVariable returnValue=CkwDim.CreateRegularVariable(currentSub==null ? typeof(string) : currentSub.returnType);

			try
			{
				// Starts before the first word of the line after the header.
				subsPlace=new Place(subsPlace.LineI+1,-1);
				blnReturnFlag=false;

				Locals locals=new Locals();
				locals.Reg=localsReg;

				while(true)
				{
					try
					{
						// Runs multiple lines in STRING mode until a general word stops it, which
						// should be "end sub", or until a return is raised.
						RunReturn rtf=RunCode(subsPlace,true,false,ref locals);

						// During a quit the flag stays set so enclosing subs unwind too. Otherwise
						// it is cleared, and either the goto target is resumed or the return
						// expression is evaluated into returnValue.
						if(blnReturnFlag==true)
						{
							if(blnQuitFlag==false)
							{
								blnReturnFlag=false;
								if(blnGotoFlag)
								{
									blnGotoFlag=false;
									subsPlace=gotoPlace;
									continue;
								}
								else
								{
									Place p=ReturnPlace;
									CkwLet.AssignFromRunCode(this,returnValue,ref p,
										locals,true);
								}
							}
						}
						else if(rtf.word.Value!="end sub")
						{
							// Stopping on any general word other than "end sub" means a stray
							// block word.
							ThrowError("Syntax Error",rtf.place.LineI);
						}
						break;
					}
					catch
					{
						// With an error label set and no return in progress, execution resumes at
						// the label in the same locals.
						if(!locals.errorLabel.Equals(emptySpace) && !blnReturnFlag)
						{
							subsPlace=locals.errorLabel;
							continue;
						}
						else
						{
							throw;
						}
					}
				}

				return returnValue;
			}
			catch(Exception e)
			{
				// Recovers the sub's name by matching a sub recorded at word 1 of the line before
				// subsPlace. When nothing matches, "?????" is shown.
				string subName="?????";
				try
				{
					Place checkPlace=new Place(subsPlace.LineI - 1,1);

					foreach(KeyValuePair<string,Sub> de in htSubs)
					{
						if(((Place)de.Value).Equals(checkPlace))
						{
							subName=de.Key;
							break;
						}
					}
				}
				catch
				{
				}
				ShowError(e,subName);
				return returnValue;
			}
		}
		/// <summary>
		/// Builds the key used in htSubs, for example ("globals","main") gives "_main_globals".
		/// </summary>
		public static string FixModuleNames(string subName,string moduleName)
		{
			return "_"+moduleName+"_"+subName;
		}
		/// <summary>
		/// Drops the "_module_" prefix by cutting after the second underscore: "_main_globals"
		/// gives "globals". A name without a second underscore is returned whole.
		/// </summary>
		public static string UnfixModuleNames(string subName)
		{
			return subName.Substring(subName.IndexOf("_",1)+1);
		}
		/// <summary>
		/// Turns "_main_globals" into "main.globals" for messages: the second underscore is at 5,
		/// so i is 4. Without a second underscore i is negative and the name is returned unchanged.
		/// </summary>
		public static string ReturnFullName(string subName)
		{
			int i=subName.IndexOf("_",1)-1;
			if(i<0)
				return subName;
			return subName.Substring(1,i)+"."+subName.Substring(i+2);
		}
		/// <summary>
		/// "form1.btn" gives "_form1_btn", while a bare "btn" in module "main" gives "_main_btn".
		/// </summary>
		public static string FixRuntimeControlName(string controlName,string moduleName)
		{
			if(controlName.IndexOf(".")>-1)
			{
				return "_"+controlName.Replace(".","_");
			}
			else
			{
				return "_"+moduleName+"_"+controlName;
			}
		}

		/// <summary>
		/// The module is the lower-case name of the page that holds the current line.
		/// </summary>
		public string GetModuleName(ref Place place)
		{
			return lines[place.LineI].page.nameToLower;
		}

		//Function to prepre the code and start running program
		public void StartProgram()
		{
			// Resets all per-run state and then loads in a fixed order: assemblies, designers,
			// objects, then the globals subs. Any failure up to that point shows "Error loading
			// program." and stops.
			if(CObject.htShemotAzamim!=null)
				CObject.htShemotAzamim.Clear();
			if(htClassInfo!=null)
				htClassInfo.Clear();
			htControls=new Dbasic.Other.CHtControls();
			// A new cache per run; cached Level indices count from the start of this list.
			alFmla=new ArrayList();

			// Streams left open by a previous run are closed before the table is replaced.
			if(htStreams!=null && htStreams.Count>0)
			{
				foreach(DictionaryEntry de in htStreams)
				{
					((IStream)de.Value).Close();
				}
			}
			htStreams=new Hashtable(0);

			blnExitFlag=false;
			blnGotoFlag=false;
			blnReturnFlag=false;
			blnQuitFlag=false;
			returnObject=null;

			dateFormat="MM/dd/yyyy";
			timeFormat="HH:mm";

			transColor=Color.Violet;

			try
			{
				if(alAssembly.Count>0)
					LoadAssemblies();	//Should be called before BuildObjects

				for(int i=0;i<alDesignText.Count;i++)
				{
					// BuildDesigner reads currentModule to prefix the names of the controls it
					// creates.
					currentModule="_"+modulesNames[i]+"_";
					CBuildDesigner.BuildDesigner((string) alDesignText[i]);
				}

				BuildObjects();	//Should be called after loading controls (since objects may use its controls (i.e. so they can handle their events).

				System.Windows.Forms.Cursor.Current=Cursors.Default;

				//Run the globals subs from the first module to the last.
				foreach(string modName in modulesNames)
				{
					// Each globals sub runs from its recorded place against the shared globals, so
					// variables it sets become global.
					string globalsSub=CRunner.FixModuleNames("globals",modName);
					if(htSubs.ContainsKey(globalsSub))
					{
						Place place=(Place) htSubs[globalsSub];
						this.RunCode(place,true,false,ref this.globals);
					}
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				MessageBox.Show("Error loading program.\r\n"+ex.Message,"Basic4ppc",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return;
			}

			try
			{

				// The thread running the program is recorded before app_start begins.
				tdRunning=Thread.CurrentThread;

				// Only the main module's app_start is started. Errors are reported inside
				// StartSub, so this catch only restores the cursor.
				Sub sub=htSubs[CRunner.FixModuleNames("app_start",Form1.MainName.ToLower(cul))];
				StartSub(sub.place,new Dictionary<string,RegularVariable>(),sub);
			}
			catch
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				return;
			}
		}
		public static void ScaleControls(System.Windows.Forms.Control c)
		{
			// Positions and sizes are multiplied and truncated; for example, with fixX 1.5, Left
			// 10 becomes 15 and Width 25 becomes 37.
			if(CRunner.fixX==1 &&CRunner.fixY==1)
				return;
			c.Left= (int)(c.Left*CRunner.fixX);
			c.Width= (int)(c.Width*CRunner.fixX);
			c.Top= (int)(c.Top*CRunner.fixY);
			c.Height= (int)(c.Height*CRunner.fixY);
		}

		private void BuildObjects()
		{
			int prevPoint=0;

			// objectsText is split on "\r\n", and each piece goes to CObject.ShortAdd. Text after
			// the last "\r\n" is not passed on.
			int lastPoint=objectsText.IndexOf("\r\n");

			while(lastPoint>-1)
			{
				CObject.ShortAdd(objectsText.Substring(prevPoint,lastPoint-prevPoint));
				prevPoint=lastPoint+2;
				lastPoint=objectsText.IndexOf("\r\n",prevPoint);
			}
		}

		/// <summary>
		/// Selects the failing line in the editor when not quitting, ignoring any failure there. It
		/// then always throws a CException holding the display line number, the line text without
		/// tabs and the message.
		/// </summary>
		public void ThrowError(string message,int line)
		{
			try
			{
				if(blnQuitFlag==false)
				{
					form1.SwitchTab(lines[line].page);
					// The caret goes two characters before the line's stored index.
					form1.textBox1.SelectionStart=lines[line].index-2;
					form1.textBox1.ScrollToCaret();
				}	
			}
			catch
			{}		

			throw new CException("Line number: "+lines[line].displayLine+"\r\n\r\n"+
				lines[line].text.Replace("\t","")+"\r\n"+
				"Error description: \r\n"+message);
		}
		/// <summary>
		/// Shows the error with a Continue prompt. Answering No ends the program by setting the
		/// quit and return flags and closing the main form.
		/// </summary>
		public void ShowError(Exception ex,string subName)
		{
			System.Windows.Forms.Cursor.Current=Cursors.Default;

			if(!blnQuitFlag)
			{
				// Enabled timers are switched off while the dialog is open so no timer runs
				// meanwhile. On Yes only those paused timers are switched back on.
				ArrayList pausedTimers=new ArrayList();
				foreach(DictionaryEntry de in htControls)
				{
					WrapControl wc=(WrapControl)de.Value;

					if(wc.cControl is Dbasic.Controls.CTimer)
					{
						if(((System.Windows.Forms.Timer)wc.control).Enabled==true)
						{
							((CEnhancedTimer)wc.control).Enabled=false;
							pausedTimers.Add(wc.control);
						}
					}
				}

				if(MessageBox.Show("An error occurred on sub "+ReturnFullName(subName)+".\r\n\r\n"+
					ex.Message+"\r\n"+"Continue?","Basic4ppc",MessageBoxButtons.YesNo,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1)==DialogResult.No)
				{
					blnQuitFlag=true;
					blnReturnFlag=true;
					if(mainForm!=null)
						mainForm.Close();
					form1.textBox1.Focus();
				}
				else
				{
					foreach(CEnhancedTimer ctmr in pausedTimers)
					{
						ctmr.Enabled=true;
					}
				}
			}
		}

		//-------------Close down program----------
		public void CloseProgram()
		{
			// Stops the running program. The quit and return flags make nested RunCode and
			// StartSub calls unwind, and then streams, tables, secondary forms, timers and
			// disposable wrapped objects are released before the control table is cleared.
			if(CObject.htShemotAzamim!=null)
				CObject.htShemotAzamim.Clear();
			blnQuitFlag=true;
			blnReturnFlag=true;
			foreach(DictionaryEntry dE in htStreams)
			{
				((IStream)dE.Value).Close();
			}
			htStreams.Clear();

			foreach(DictionaryEntry de in htControls)
			{
				WrapControl wc=(WrapControl)de.Value;
				// Tables are disposed, forms other than the main form are closed, and timers are
				// only disabled. Errors while disposing wrapped objects are ignored so cleanup
				// continues.
				if(wc.control is CEnhancedTable)
				{
					if(wc.control!=null)
						((CEnhancedTable)wc.control).Dispose();
				}
				else if(wc.cControl is Dbasic.Controls.Cform)
				{
					//Should not close the main form.
					if(wc.control!=mainForm)
						((CEnhancedForm)wc.control).Close();
				}
				else if(wc.cControl is Dbasic.Controls.CTimer)
				{
					((CEnhancedTimer)wc.control).Enabled=false;
				}
				else if(wc.cControl is Dbasic.Controls.CObject)
				{
					try
					{
						SWrapObject swo=(SWrapObject)wc.control;
						object obj=swo.Object;
						if(obj!=null && obj is IDisposable)
						{
							((IDisposable)obj).Dispose();
						}
					}
					catch
					{}
				}
			}
			returnObject=null;
			htControls.Clear();
			mainForm=null;
			shownForm=null;
			// References were just dropped from every table, so a collection is forced to free
			// them.
			System.GC.Collect();
			Cursor.Current=Cursors.Default;
		}
		//-------------Close down program----------
		private string GetArray(ref Place place,ref Locals locals,string varName)
		{
			// Skips the "(" after the array name.
			place.WordI=place.WordI+1;
			string word=nextWord(false,ref place).Value;
			// "name()" returns the whole array through returnObject with empty text.
			if(word==")")
			{
				place.WordI=place.WordI+1;

				returnObject=globals.Arrays[varName].GetAll();
				return "";
			}
			// Up to three index expressions separated by commas are read. Each is truncated to
			// int, so 2.7 selects index 2.
			RunReturn rtf=RunCode(place,MATH,true,ref locals);
			place=rtf.place;
			int index0=(int)rtf.vDouble;
			int index1;
			int index2;

			ArrayVariable array=globals.Arrays[varName];

			// For one or two indices the ")" has already been consumed by this nextWord call; for
			// three indices it is skipped explicitly below.
			if(nextWord(true,ref place).Value==",")
			{
				rtf=RunCode(place,MATH,true,ref locals);
				place=rtf.place;
				index1=(int)rtf.vDouble;
				if(nextWord(true,ref place).Value==",")
				{
					rtf=RunCode(place,MATH,true,ref locals);
					place=rtf.place;
					index2=(int)rtf.vDouble;
					place.WordI=place.WordI+1;

					return array.ToStringValue(new int[]{index0,index1,index2});
				}
				else
				{
					return array.ToStringValue(new int[]{index0,index1});
				}
			}
			else
			{
				return array.ToStringValue(new int[]{index0});
			}
		}

		/// <summary>
		/// Evaluates an If-style condition from place up to ")" or "then". Terms combine left to
		/// right with no precedence between and and or. A false term before "and" returns false,
		/// and a true term before "or" returns true; otherwise the last term's value is returned.
		/// </summary>
		public bool Condition(ref Place place,ref Locals locals)
		{
			bool bothSides;

			bool val;

			while(true)
			{
				Word word=GetWord(place.LineI,place.WordI+1);
				// A nested group is evaluated recursively. The opener's Level holds a negated word
				// index, so place resumes at that word after the group.
				if(word.KeyWord==CConstants.ConditionOpener)
				{
					place.WordI=place.WordI+1;
					val=Condition(ref place,ref locals);
					place.WordI=-word.Level;
				}
				else
				{
					Place firstPlace=new Place(place.LineI,place.WordI+1);
					// The left side is evaluated as text. A following comparison operator brings
					// in the right side, and without one the text itself must parse as a boolean,
					// for example "true".
					RunReturn rtf=RunCode(place,true,true,ref locals);
					place=rtf.place;
					string lSide=rtf.vString;
					if(CheckNextWord(place))
					{
						Word condition=nextWord(true,ref place);
						if(condition.KeyWord==CConstants.Condition)
						{
							string opr=condition.Value;
						
							Place lastPlace=new Place(place.LineI,place.WordI+1);
						
							rtf=RunCode(place,true,true,ref locals);
							place=rtf.place;
							string rSide=rtf.vString;
							
							val=Compare(lSide,opr,rSide,firstPlace,lastPlace);
						}
						else
						{
							// When the word after the left side is not a comparison, place steps
							// back so the and/or check below reads that word.
							if(place.WordI<lines[place.LineI].words.Count-1)
								place.WordI=place.WordI-1;
							val=bool.Parse(rtf.vString);
						}
					}
					else
					{
						val=bool.Parse(rtf.vString);
					}
				}
				// Reaching the end of the line ends the condition with the current term's value.
				if(CheckNextWord(place))
				{
					word=nextWord(true,ref place);
					if(word.Value==")" || word.Value=="then")
					{
						return val;
					}
					else
					{
						bothSides=word.Value=="and";
						if(val==false)
						{
							if(bothSides==true)
							{
								return false;
							}
						}
					}
				}
				else
				{
					return val;
				}
				// Only a true term followed by "or" stops early; every other combination moves on
				// to the next term.
				if(val==true && bothSides==false)
				{
					break;
				}
			}
			return true;
		}

		private bool Compare(string lSide,string opr,string rSide,Place lFirstPlace,Place rFirstPlace)
		{
			// <, >, <= and >= compare numerically, with an empty side taken as 0. = and <> compare
			// the text exactly, so "1.0" = "1" is false.
			switch(opr)
			{
				case ">":
				{
					if(lSide=="")
						lSide="0";
					if(rSide=="")
						rSide="0";
					return dp(lSide,cul)>dp(rSide,cul);
				}
				case "<":
				{
					if(lSide=="")
						lSide="0";
					if(rSide=="")
						rSide="0";
					return dp(lSide,cul)<dp(rSide,cul);
				}
				case "=" :
				{
					// An empty variable equals "0". For example, if x was never set, x = 0 is true
					// even though "" and "0" differ as text.
					if(lSide=="0" || rSide=="0")
					{
						if(( lSide=="" && GetWord(lFirstPlace.LineI,lFirstPlace.WordI).sugMila==Word.SugMila.Mishtane) ||
							( rSide=="" && GetWord(rFirstPlace.LineI,rFirstPlace.WordI).sugMila==Word.SugMila.Mishtane))
							return true;
					}
					return lSide==rSide;
				}
				case "<>":
				{
					if(lSide=="0" || rSide=="0")
					{
						if(( lSide=="" && GetWord(lFirstPlace.LineI,lFirstPlace.WordI).sugMila==Word.SugMila.Mishtane) ||
							( rSide=="" && GetWord(rFirstPlace.LineI,rFirstPlace.WordI).sugMila==Word.SugMila.Mishtane))
							return false;
					}
					return lSide!=rSide;
				}
				// Both "<=" and "=<" are accepted, as are ">=" and "=>".
				case "<=" :
				case "=<" :
				{
					if(lSide=="")
						lSide="0";
					if(rSide=="")
						rSide="0";
					return dp(lSide,cul)<=dp(rSide,cul);
				}
				case ">=" :
				case "=>" :
				{
					if(lSide=="")
						lSide="0";
					if(rSide=="")
						rSide="0";
					return dp(lSide,cul)>=dp(rSide,cul);
				}
				default:
				{
					ThrowError("Not a comparison character.",lFirstPlace.LineI);
					return false;
				}
			}
		}

		/// <summary>
		/// Returns the word after place and advances only when procceed is true. Having no word
		/// left on the line throws "missing parameter".
		/// </summary>
		public Word nextWord(bool procceed,ref Place place)
		{
			Line line=lines[place.LineI];
			Word word;

			if(place.WordI+1>=line.words.Count)
			{
				throw new Exception("Syntax error (missing parameter).");
			}

			if(procceed)
			{
				place.WordI=place.WordI+1;
				word=line.words[place.WordI];
			}
			else
			{
				word=line.words[place.WordI+1];
			}
			return word;
		}

		/// <summary>
		/// Returns the word after place. It moves to the next line's first word when the current
		/// line is used up, or whenever jumpLines is set and place is already inside a line.
		/// </summary>
		public Word nextWordLine(bool procceed,ref Place place,bool jumpLines)
		{
			Line line=lines[place.LineI];
			Place lPlace=place;

			// With jumpLines set, each call after the first lands on the next line's first word,
			// so only line-leading words are examined.
			if(( jumpLines && place.WordI>=0 )|| lPlace.WordI>=line.words.Count-1)
			{
				lPlace.LineI=lPlace.LineI+1;
				line=lines[lPlace.LineI];
				lPlace.WordI=-1;
			}

			lPlace.WordI=lPlace.WordI+1;
			if(procceed)
				place=lPlace;

			return line.words[lPlace.WordI];
		}

		public Word GetWord(int lineI,int wordI)
		{
			return lines[lineI].words[wordI];
		}

		public bool CheckNextWord(Place place)
		{
			return place.WordI<lines[place.LineI].words.Count-1;
		}

		/// <summary>
		/// Scans forward for any of the given words. Without jumpLines the scan ends at the line
		/// end with a default Word; with it the scan runs until it moves past the last line. That
		/// raises "Missing" followed by the last word of the list.
		/// </summary>
		public Word GotoWord(ref Place place,Word[] words,bool jumpLines)
		{
			try
			{
				while(true)
				{
					if(jumpLines==false && !CheckNextWord(place))
					{
						return default(Word);
					}
					else
					{
						Word goWord=nextWordLine(true,ref place,jumpLines);
						foreach (Word oneWord in words)
						{
							if(oneWord.Equals(goWord))
							{
								return oneWord;
							}
						}
					}
				}
			}
			catch
			{
				ThrowError("Missing \""+words[words.Length-1].Value+"\"",place.LineI);
				return default(Word);
			}
		}

		public System.Drawing.Color GetColor(ref Place place,ref Locals locals)
		{
			int rgb=0;
			int g=0;
			int b=0;

			// The first value alone is an ARGB integer such as a color constant. When followed by
			// two more comma-separated values, the three are read as red, green and blue;
			// Color.FromArgb throws for components outside 0 to 255.
			RunReturn rtf=RunCode(place,MATH,true,ref locals);
			place=rtf.place;
			rgb=(int)rtf.vDouble;
			if(CheckNextWord(place) && nextWord(false,ref place).Value==",")
			{
				place.WordI=place.WordI+1;
				Word word=nextWord(false,ref place);
				string unfixName=UnfixModuleNames(word.Value);
				// When the comma is followed by b, bf or f, place steps back before the comma so
				// the caller reads those arguments and the color is the single ARGB value.
				if(unfixName=="b" || unfixName=="bf" || unfixName=="f")
				{
					place.WordI=place.WordI-1;
					return Color.FromArgb(rgb);
				}
				rtf=RunCode(place,MATH,true,ref locals);
				place=rtf.place;
				g=(int)rtf.vDouble;
				if(nextWord(true,ref place).Value!=",")
					ThrowError("Missing \",\"",place.LineI);
				rtf=RunCode(place,MATH,true,ref locals);
				place=rtf.place;
				b=(int)rtf.vDouble;

				return Color.FromArgb(rgb,g,b);
			}
			else
				return Color.FromArgb(rgb);
		}

		public static System.Drawing.Color getColorFromString(string s)
		{
			// A name without a comma is read as a color constant. Any other text must be "r,g,b",
			// for example "10,20,30". Text with no comma that is not a constant name makes
			// Substring throw.
			int commaI=s.IndexOf(",", 0);
			if(commaI==-1 && htConstants.Contains(s))
			{
				return Color.FromArgb(int.Parse(((Constant)htConstants[s]).Value,CRunner.cul));
			}
			int r,g,b,commaLoc;
			r=int.Parse(s.Substring(0,commaI),CRunner.cul);
			commaLoc=s.IndexOf(",", commaI + 1);
			g=int.Parse(s.Substring(commaI + 1, commaLoc - commaI - 1),CRunner.cul);
			b=int.Parse(s.Substring(commaLoc + 1, s.Length - commaLoc - 1),CRunner.cul);
			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// "~" with no dot returns the bitmap left in returnObject. "~name.n" returns item n of an
		/// image list control, and "~name.x" on another control copies that control's image.
		/// Everything else is a file relative to b4pDir, and a missing file throws.
		/// </summary>
		public Bitmap BitmapFromString(string s)
		{
			if(s.Length>0 && s[0]=='~')
			{
				int dotI=s.IndexOf(".");
				if(dotI==-1)
				{
					return (Bitmap)returnObject;
				}
				string objName=s.Substring(1,dotI-1);
				if(htControls.Contains(objName))
				{
					object ctrl=((WrapControl)htControls[objName]).control;
					if(ctrl is System.Collections.ArrayList)
					{
						int x=int.Parse(s.Substring(dotI + 1, s.Length - dotI - 1),cul);
						return (Bitmap)((ArrayList)ctrl)[x];
					}
					else
					{
						return new Bitmap((Bitmap)((IImage)ctrl).ReturnImage);
					}
				}
			}
			string f=Path.Combine(b4pDir,s);
			if(!File.Exists(f))
				throw new Exception("Missing file: \n"+f);
			return new Bitmap(f);
		}
		//Called by Dbasic classes:
		//cform,cbutton,ctextbox,ccombo,clistbox,ccheckbox,cradiobtn,cimage,cpanel,clabel
		public MethodReturn SharedProperties(Control control,
				string property,ref Place place,
				bool assign,ref Locals locals)
		{
			// Handles the properties listed in htSharedProperties for standard controls.
			// Assignments evaluate the rest of the expression from place, and reads return the
			// value as text. An unmatched name returns the place with no value.
			switch(property)
			{
				case "text":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,STRING,true,ref locals);
						place=rtf.place;
						control.Text=rtf.vString;
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,control.Text,0);
					}
				}
				case "focus":
				{
					// Focus is a method, so writing it as an assignment is reported as an error.
					if(lines[place.LineI].words.Count>place.WordI && lines[place.LineI].words[place.WordI].Value=="=")
						ThrowError("Focus is a method, not a property.\r\nUsage example: Form1.Focus",
							place.LineI);
					control.Focus();
					return new MethodReturn(place);
				}
				case "dispose":
				{
					control.Dispose();
					// The disposed control is also removed from htControls so it can no longer be
					// looked up by name.
					htControls.Remove(((IEnhancedControl)control).propName);
					return new MethodReturn(place);
				}
				case "name":
				{
					// Returns the name without its "_module_" prefix.
					return new MethodReturn(place,UnfixModuleNames(((IEnhancedControl)control).propName),0);
				}
				case "refresh":
				{
					control.Refresh();
					return new MethodReturn(place);
				}
				case "bringtofront":
				{
					control.BringToFront();
					return new MethodReturn(place);
				}

				case "width":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,MATH,true,ref locals);
						place=rtf.place;
						// Script coordinates are unscaled. With fixX 1.5, setting Width 100 gives
						// 150 pixels, and reading it back divides by fixX to return 100.
						control.Width=(int) (rtf.vDouble*CRunner.fixX);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,(control.Width/CRunner.fixX).ToString(cul),0);
					}
				}
				case "height":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,MATH,true,ref locals);
						place=rtf.place;
						control.Height=(int) (rtf.vDouble*CRunner.fixY);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,(control.Height/CRunner.fixY).ToString(cul),0);
					}
				}
				case "left":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,MATH,true,ref locals);
						place=rtf.place;
						control.Left=(int) (rtf.vDouble*CRunner.fixX);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,(control.Left/CRunner.fixX).ToString(cul),0);
					}
				}
				case "top":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,MATH,true,ref locals);
						place=rtf.place;
						control.Top=(int) (rtf.vDouble*CRunner.fixY);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,(control.Top/CRunner.fixY).ToString(cul),0);
					}
				}
				case "visible":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,STRING,true,ref locals);
						place=rtf.place;
						// Visible accepts "false", "0" and "true"; Enabled below accepts only
						// "false" and "true". Any other text raises a syntax error.
						if(rtf.vString=="false" || rtf.vString=="0")
						{
							control.Visible=false;
							return new MethodReturn(place);
						}
						else if(rtf.vString=="true")
						{
							control.Visible=true;
							return new MethodReturn(place);
						}
						else
						{
							ThrowError("Syntax error",place.LineI);
							break;
						}
					}
					else
					{
						// Booleans are returned in lower case to match the "true" and "false"
						// constants.
						return new MethodReturn(place,control.Visible.ToString(cul).ToLower(cul),0);
					}
				}
				case "enabled":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,STRING,true,ref locals);
						place=rtf.place;
						if(rtf.vString=="false")
						{
							control.Enabled=false;
							return new MethodReturn(place);
						}
						else if(rtf.vString=="true")
						{
							control.Enabled=true;
							return new MethodReturn(place);
						}
						else
						{
							ThrowError("Syntax error",place.LineI);
							break;
						}
					}
					else
					{
						return new MethodReturn(place,control.Enabled.ToString(cul).ToLower(cul),0);
					}
				}
				case "color":
				{
					if(assign)
					{
						control.BackColor=GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					else
					{
						// Colors are returned as their ARGB integer, the same form the color
						// constants use.
						return new MethodReturn(place,control.BackColor.ToArgb().ToString(cul),0);
					}
				}
				case "fontcolor":
				{
					if(assign)
					{
						control.ForeColor=GetColor(ref place,ref locals);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,control.ForeColor.ToArgb().ToString(cul),0);
					}
				}
				case "fontsize":
				{
					if(assign)
					{
						RunReturn rtf=RunCode(place,MATH,true,ref locals);
						place=rtf.place;
						// Only the size changes; the font name and style are kept.
						control.Font=new Font(control.Font.Name,(float)rtf.vDouble,control.Font.Style);
						return new MethodReturn(place);
					}
					else
					{
						return new MethodReturn(place,control.Font.Size.ToString(cul),0);
					}
				}
			}
			return new MethodReturn(place);
		}
		public Color TransColor
		{
			get
			{
				return transColor;
			}
			set
			{
				// The brush follows the transparent color so drawing with foreBrush uses the same
				// color.
				transColor=value;
				foreBrush.Color=value;
			}
		}

		/// <summary>
		/// Converts infix text into the Num/Opr tables and returns false when the text is just one
		/// number. Operator letters are rewritten first, parentheses become priority bonuses, and
		/// each operand's priority is the bonus at its last character plus its operator's own rank.
		/// </summary>
		private bool cvrtStringToFormula(string fmla)
		{
			int pri=1;
			int parenthesis=0;

			fmla=fmla.ToLower(cul);

			// The leading "0+" gives every formula a first operand, so a leading sign or lone
			// operand still parses. This is also why replay seeds sNum[1] with 0.
			fmla ="0+" + fmla;

			// "-(" becomes "-1*(" so negating a group is a plain multiplication.
			fmla=fmla.Replace("-(","-1*(");
			// Exponent signs become single-character operators: "1e+5" turns into "1F5", which is
			// evaluated as 1*10^5.
			fmla = fmla.Replace("e+", "F");
			fmla = fmla.Replace("e-", "f");
			fmla = fmla.Replace("mod","m");
			int i;
			int[] priority=new int[fmla.Length];

			// Each "(" raises the priority of the following characters by 4 and each ")" lowers it
			// by 4, and both are removed from the text. Since the highest operator rank is 3,
			// everything inside a group outranks everything outside it.
			pri=fmla.IndexOf("(");			

			if(pri>-1)
			{
				parenthesis=4;
				fmla = fmla.Remove(pri, 1);

				priority[pri]=parenthesis;

				for(i=pri;i<=fmla.Length-1;i++)
				{
					if(fmla[i]=='(')
					{
						parenthesis=parenthesis+4;
						fmla = fmla.Remove(i, 1);
						i--;
					}
					else if(fmla[i]==')')
					{
						parenthesis=parenthesis-4;
						fmla = fmla.Remove(i, 1);
						i--;
					}
					priority[i]=parenthesis;
				}
			}

			// For "0+2*3+4" the split gives "0","2","3","4". Two pieces means a single number
			// after the "0+", which is cheaper to parse directly.
			string[] arrFmla=fmla.Split("+-*/fFm^".ToCharArray());
			if(arrFmla.GetLength(0)==2)
				return false;//It is faster to solve regular numbers by string convertion.

			for(pri=1;pri<arrFmla.GetLength(0)+1;pri++)
			{
				// The owned links of this formula's operands are cleared.
				Num[pri].owned=0;
			}

			pri=-1;//Position in returnString.

			oprI=0;
			numI=0;
			for(i=0;i<arrFmla.GetLength(0)-1;i++)
			{
				string numS=arrFmla[i];
				// An empty piece means two operators in a row, as in "0+2*-3". The second operator
				// is moved onto the next piece, making "-3" a negative number.
				if(numS.Length==0)
				{
					arrFmla[i+1]=fmla[pri+1] + arrFmla[i+1];
				}
				else
				{
					numI++;
					// pri now indexes the operator that follows this operand.
					pri=pri+numS.Length+1;
					Num[numI].val=dp(numS,cul);
					Opr[numI]=CvrtOprToInt(fmla[pri]);
					// In "0+2*3+4" the operand 2 gets priority 1 for "*", while 0 and 3 get 0 for
					// "+".
					Num[numI].pri=priority[pri-1]+calcPRI(Opr[numI]);
					if(Num[numI].pri>pMAX)
					{
						pMAX=Num[numI].pri;
					}
				}
			}
			// The last operand has no operator of its own and only carries its parenthesis
			// priority.
			oprI=numI;
			numI++;
			Num[numI].val=dp(arrFmla[i],cul);
			Num[numI].pri=priority[pri-1];
			return true;
		}
		/// <summary>
		/// pos is the record's length cell. Each triple after it is applied in order to sNum, which
		/// leaves the result in sNum[1].
		/// </summary>
		private double calcSolvedFormula(int pos,double[] sNum)
		{
			int len=(int)alFmla[pos];
			for(int j=pos+1;j<pos+len;j=j+3)
			{
				calcSolvedBinOpr((int)alFmla[j],(int)alFmla[j+1],
					(int)alFmla[j+2],sNum);
			}
			return sNum[1];
		}
		private void calcSolvedBinOpr(int a,int opr,int b,double[] sNum)
		{
			switch (opr)
			{
				case 1:
					sNum[a]=sNum[a]+sNum[b];
					return;
				case 2:
					sNum[a]=sNum[a]-sNum[b];
					return;
				case 3:
					sNum[a]=sNum[a]*sNum[b];
					return;
				case 4:
					sNum[a]=sNum[a]/sNum[b];
					return;
				case 5:
					sNum[a]=Math.Pow(sNum[a],sNum[b]);
					return;
				case 15:
					sNum[a]=sNum[a]*Math.Pow(10,sNum[b]);
					return;
				case 16:
					sNum[a]=sNum[a]*Math.Pow(10,-sNum[b]);
					return;
				case 17:
					sNum[a]=sNum[a]%sNum[b];
					return;
			}
		}
		/// <summary>
		/// Applies operators from the highest priority down and left to right within each priority.
		/// Each step merges operand j+1 into operand j's group. With storeSolved, every step is
		/// appended as a triple behind two reserved header cells, which are filled at the end.
		/// </summary>
		private double calcFormula(bool storeSolved)
		{
			int i;
			int j;
			double v=0;

			if(storeSolved)
			{
				alFmla.Add(null);
				alFmla.Add(null);
			}

			// headerI points at the two header cells just reserved. They are filled once the steps are
			// known, and the record length counts the cells after headerI.
			int headerI=alFmla.Count-2;

			// For "0+2*3+4": pass 1 computes 2*3 into Num[2]; pass 0 adds it into Num[1], giving
			// 6, then adds 4 to Num[1] through the owned links, giving 10.
			for(i=pMAX;i>=0;i--)
			{
				for(j=1;j<=numI-1;j++)
				{
					if(Num[j].pri==i)
					{
						calcBinOpr(j,Opr[j],j+1,storeSolved);
						// After merging, operand j+1 points at j, so later operators that touch it
						// find the group's current value.
						Num[j+1].owned=j;
						v=Num[1].val;
					}
				}
			}

			if(storeSolved)
			{
				// The header holds the operand count and the number of cells after headerI. For
				// the example above, with three triples, these are 4 and 10.
				alFmla[headerI]=numI;
				alFmla[headerI+1]=alFmla.Count-1-headerI;
			}
			pMAX=0;

			return v;
		}

		private void calcBinOpr(int a ,int opr,int b,bool storeSolved)
		{
			// Follows the owned links to the operand that currently holds each merged group's
			// value.
			while(Num[a].owned!=0)
			{
				a=Num[a].owned;
			}
			while(Num[b].owned!=0)
			{
				b=Num[b].owned;
			}
			// The resolved indices are stored, so a replay uses the same slots without following
			// links.
			if(storeSolved)
			{
				alFmla.Add(a);
				alFmla.Add(opr);
				alFmla.Add(b);
			}
			switch (opr)
			{
				case 1:
					Num[a].val=Num[a].val+Num[b].val;
					return;
				case 2:
					Num[a].val=Num[a].val-Num[b].val;
					return;
				case 3:
					Num[a].val=Num[a].val*Num[b].val;
					return;
				case 4:
					Num[a].val=Num[a].val/Num[b].val;
					return;
				case 5:
					Num[a].val=Math.Pow(Num[a].val,Num[b].val);
					return;
				// Codes 15 and 16 are the rewritten "e+" and "e-" exponent forms, and 17 is mod.
				case 15:
					Num[a].val=Num[a].val*Math.Pow(10,Num[b].val);
					return;
				case 16:
					Num[a].val=Num[a].val*Math.Pow(10,-Num[b].val);
					return;
				case 17:
					Num[a].val=Num[a].val%Num[b].val;
					return;
			}
		}

		//returns the number attributed by a specific operator sign.
		private int CvrtOprToInt(char oprS)
		{
			// The codes are shared with calcPRI, calcBinOpr and calcSolvedBinOpr, and the cached
			// triples store them, so they must stay stable.
			switch (oprS)
			{
				case '+':
					return 1;
				case '-':
					return 2;
				case '*':
					return 3;
				case '/':
					return 4;
				case'^':
					return 5;
				case 'F':
					return 15;
				case 'f':
					return 16;
				case 'm':
					return 17;
				default:
					return -1;
			}
		}

		//a higher priority means this operation should be done sooner!
		private int calcPRI(int opr)
		{
			// "+" and "-" rank 0; "*", "/" and mod rank 1; "^" ranks 2; exponent notation ranks 3.
			switch (opr)
			{
				case 1:
					return 0;
				case 2:
					return 0;
				case 3:
					return 1;
				case 4:
					return 1;
				case 5:
					return 2;
				case 15:
					return 3;
				case 16:
					return 3;
				case 17:
					return 1;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Reads every public type of each listed assembly into htClassInfo, keyed by lower-case
		/// type name, with separate tables for constructors, methods, properties, events and
		/// fields. A type name that appears twice, or two events differing only in case, make the
		/// Add fail, and the exception is rethrown.
		/// </summary>
		private void LoadAssemblies()
		{
			try
			{
				if(htClassInfo==null)
					htClassInfo=new Hashtable();
				else
					htClassInfo.Clear();	//Clear the hashtable as a new reload may happen.
				foreach(string fn in alAssembly)
				{
					Assembly asmb=Assembly.LoadFrom(Path.Combine(b4pDir,fn));

					foreach(Type t in asmb.GetTypes())
					{
						//class name not start with underscore (_).
						if(t.Name.StartsWith("_"))
							continue;

						// Types whose name starts with "_" are skipped.
						CClassInfo cInfo=new CClassInfo();

						//constructors
						int conNum=1;
						// Constructors are named "new1", "new2" and so on, in the order reflection
						// returns them.
						foreach(ConstructorInfo ci in t.GetConstructors(BindingFlags.Public|BindingFlags.Static|BindingFlags.Instance))
						{
							string constructorName="new"+conNum.ToString(cul);
							SConstructInfo m=new SConstructInfo(ci);
							foreach(ParameterInfo pi in ci.GetParameters())
							{
								m.alParameters.Add(pi.ParameterType);
							}
							cInfo.htConstructors.Add(constructorName,m);
							conNum++;
						}

						//methods
						foreach(MethodInfo mi in t.GetMethods(BindingFlags.Public|BindingFlags.Instance|BindingFlags.Static))
						{
							// Methods whose names start with lowercase "get", "set", "add" or
							// "remove" (accessor methods) and Dispose are left out.
							if(mi.Name.StartsWith("get") || mi.Name.StartsWith("set")
								|| mi.Name.StartsWith("add") || mi.Name.StartsWith("remove")
								|| mi.Name=="Dispose")
								continue;

							SMethodInfo m=new SMethodInfo(mi.ReturnType,mi);
							foreach(ParameterInfo pi in mi.GetParameters())
							{
								m.alParameters.Add(pi.ParameterType);
							}

							string name=mi.Name.ToLower(cul);
							// Overloads get a numeric suffix: the second "print" becomes "print2",
							// the third "print3", and so on up to 99.
							if(cInfo.htMethods.Contains(name))
							{
								int n=2;
								for(;n<100;n++)
								{
									if(!cInfo.htMethods.Contains(name + n.ToString(cul)))
										break;
								}
								name=name + n.ToString(cul);
							}
							cInfo.htMethods.Add(name,m);
						}

						//properties
						foreach(PropertyInfo pi in t.GetProperties(BindingFlags.Public|BindingFlags.Instance|BindingFlags.Static))
						{
							// When two properties share a lower-case name, the last one returned
							// replaces the earlier entry.
							if(cInfo.htProperties.Contains(pi.Name.ToLower(cul)))
							{
								cInfo.htProperties.Remove(pi.Name.ToLower(cul));
							}
							cInfo.htProperties.Add(pi.Name.ToLower(cul),pi);
						}

						//events
						foreach(EventInfo ei in t.GetEvents(BindingFlags.Public|BindingFlags.Instance|BindingFlags.Static))
						{
							cInfo.htEvents.Add(ei.Name.ToLower(cul),ei);
						}

						//fields
						foreach(FieldInfo fi in t.GetFields(BindingFlags.Public|BindingFlags.Instance|BindingFlags.Static))
						{
							string fieldName=fi.Name.ToLower(cul);
							// The field "b4p_autoscale" is not exposed to scripts.
							if(fieldName!="b4p_autoscale")
								cInfo.htFields.Add(fieldName,fi);
						}

						//add class info
						htClassInfo.Add(t.Name.ToLower(cul),cInfo);
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
