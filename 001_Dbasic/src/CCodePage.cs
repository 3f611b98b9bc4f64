namespace Dbasic{using System;using System.Collections.Generic;using System.Windows.Forms;

/// <summary>
/// Holds one code page's text, its symbol tables and the editor prompt lists; the form it belongs
/// to is static and shared by all pages.
/// </summary>
public class CCodePage{
/// <summary>
/// The name of the code page.
/// </summary>
public string name;
/// <summary>
/// lower version of "name".
/// </summary>
public string nameToLower;
/// <summary>
/// The actual text in the code page.
/// </summary>
public string doc="";
/// <summary>
/// These tables map lower-case names of globals, subs, structures and controls in this page to
/// their data.
/// </summary>
public Dictionary<string, LinesWords.VarStatus> htGlobals=new Dictionary<string, LinesWords.VarStatus>();
public Dictionary<string, Sub> htSubs=new Dictionary<string, Sub>();
public Dictionary<string, Dictionary<string, int>> htStructs=new Dictionary<string, Dictionary<string, int>>();
public Dictionary<string, List<SProperties>> htStructsForIDE=new Dictionary<string, List<SProperties>>();
public Dictionary<string,List<SProperties>> htIControls=new Dictionary<string,List<SProperties>>();
public Dictionary<string, ObjectsUI> htObjects=new Dictionary<string, ObjectsUI>();
public string shouldBeDisplayedOnDesktop="1";
public System.Collections.ArrayList intellipromptControls=new System.Collections.ArrayList(4);public System.Collections.ArrayList intellipromptSubs=new System.Collections.ArrayList(8);public System.Collections.ArrayList intellipromptPublicSubs=new System.Collections.ArrayList(8);public System.Collections.ArrayList intellipromptGlobals=new System.Collections.ArrayList(8);public System.Collections.ArrayList intellipromptPublicGlobals=new System.Collections.ArrayList(8);public System.Collections.ArrayList intellipromptObjects=new System.Collections.ArrayList(4);public ContextMenu publicCtxtMenu=new ContextMenu();public ContextMenu privateCtxtMenu=new ContextMenu();public Dbasic.Other.ArrayListWithEvents alForms=new Dbasic.Other.ArrayListWithEvents();
/// <summary>
/// Can be used by the Designer.
/// </summary>
public string pageDesignText="";
public bool TextChanged=true;
/// <summary>
/// Each new page overwrites the shared static form reference.
/// </summary>
public string subGlobalsString="";public static bool wordWrap=false;private static Form1 form1;public static System.Drawing.Font Font=new System.Drawing.Font("Courier New",10,System.Drawing.FontStyle.Regular);public CCodePage(string pageName,Form1 form1){
CCodePage.form1=form1;
// When this is the current page, the editor text box holds the live text, so the getter copies it
// into doc first and the setter updates the box.
this.name=pageName;this.nameToLower=pageName.ToLower(CRunner.cul);alForms.Changed+=new Dbasic.Other.ChangedEventHandler(this.alForms_Changed);}public string Text{get{if(CCodePage.form1.currentPage==this){this.doc=CCodePage.form1.textBox1.Text;}/* the code keeps CRLF line ends as on the device, whatever line ends the editor was given */return LinesWords.CrLf(this.doc);}set{this.doc=value;if(CCodePage.form1.currentPage==this){CCodePage.form1.textBox1.Text=this.doc;}}}public void SmartHelp(char c){int max,start;start=max=CCodePage.form1.textBox1.SelectionStart;var startI=max-1;int i=0;string s="";bool couldBeFunctionParam=false;string sRes="";while(true){if((LinesWords.sepWord+'\n').IndexOf(c)>-1){if(max-startI > 1){s=CCodePage.form1.textBox1.Text.Substring(startI+1,max-startI-1).ToLower(CRunner.cul);if(couldBeFunctionParam){sRes=s;break;}}
// paren counter
if(c==')'){i--;}else if(c=='('){i++;if(i==1){couldBeFunctionParam=true;}}else if(c=='\n'){sRes=" "+s;break;}
// reset search
max=start;}
// if beginning of page, get out
if(start<=0){break;}
// move back
c=CCodePage.form1.textBox1.Text[--start];
// tokenise backwards
startI=start;}if(sRes.Length==0){s=CCodePage.form1.textBox1.Text.Substring(0,max);sRes=" "+s;}if(sRes.Length!=0){if(c!='.'){
// see if it is a Class, like Label or Control
if(Form1.htObjectsDescs.ContainsKey(sRes)){CCodePage.form1.txtDesc.Text=sRes.ToUpper(CRunner.cul)+" (ObjectName As String)";return;}if(Dbasic.Other.InternalControls.controlClasses.ContainsKey(sRes)){CCodePage.form1.txtDesc.Text=sRes.ToUpper(CRunner.cul)+" (ControlName As String)";return;}}else{
// Text ends in "."; works back to the word before it, skipping a balanced "(...)" argument list if
// there is one, to learn what member help to show.
var code=CCodePage.form1.textBox1.Text;
// step back a char (before the page start reads as a line end)
c=--startI<0?'\n':code[startI];
// i counts parentheses while skipping back, so a nested call such as f(g(x)) ends at the "(" that
// matches the outer ")".
bool hadParens=false;if(c==')'){hadParens=true;
// skip the param inside the ()
while(startI>0){c=code[--startI];if(c==')'){i++;}else if(c=='('){i--;if(i==0){break;}}}c=--startI<0?'\n':code[startI];}
// at this point, we are positionned just before the "("
// find next sep ( or \n
max=startI+1;
// Stops at a separator or a newline, or at the start of the text, so fromWhere is the single word
// before the dot.
while(true){if((LinesWords.sepWord+'\n').IndexOf(c)>-1){break;}
// if beginning of page, get out
if(startI<=0){break;}
// move back
c=code[--startI];}string fromWhere=code.Substring(startI+1,max-startI-1).ToLower(CRunner.cul);
// A call with parentheses names a class; a bare word is looked up as a page, an object or a
// predefined control in this page.
if(c!='.'){if(hadParens){
// object or control class
if(Form1.htObjectsDescs.ContainsKey(fromWhere)){if(Form1.htObjectsDescs[fromWhere].ContainsKey(sRes)){CCodePage.form1.txtDesc.Text=Form1.htObjectsDescs[fromWhere][sRes];}return;}if(!Dbasic.Other.InternalControls.controlClasses.ContainsKey(fromWhere)){return;}var control=Dbasic.Other.InternalControls.controlClasses[fromWhere];string str;Dbasic.Other.Descriptions.htDesc.TryGetValue(Dbasic.Other.Descriptions.htControlsPropetiesAndNames[control.properties]+"_"+sRes, out str);if(str!=null){CCodePage.form1.txtDesc.Text=str;return;}}else{// immediate, check predefined IControls, form and ObjectsUI
// A page name gets no help text here, because its members are resolved by the page-qualified
// branch below.
if(CCodePage.form1.htCodePages.Contains(fromWhere)){
// Is it the name of another page
// no need to say more
return;}if(htObjects.ContainsKey(fromWhere)){var objUi=htObjects[fromWhere];if(objUi.desc.ContainsKey(sRes)){CCodePage.form1.txtDesc.Text=objUi.desc[sRes];}return;}if(htIControls.ContainsKey(fromWhere)){var IControl=htIControls[fromWhere];string str;Dbasic.Other.Descriptions.htDesc.TryGetValue(Dbasic.Other.Descriptions.htControlsPropetiesAndNames[IControl]+"_"+sRes, out str);if(str!=null){CCodePage.form1.txtDesc.Text=str;return;}}}}else{
// skip that .
max=startI;c=--startI<0?'\n':code[startI];while(true){if((LinesWords.sepWord+'\n').IndexOf(c)>-1){break;}
// if beginning of page, get out
if(startI<=0){break;}
// move back
c=code[--startI];}
// get the page name
var pageName=code.Substring(startI+1,max-startI-1).ToLower(CRunner.cul);// if pageName is a page
// Form "page.obj.member": the lookup runs in the named page's tables, and an unknown page name
// stops without changing the help text.
if(!CCodePage.form1.htCodePages.Contains(pageName.ToLower(CRunner.cul))){return;}var page=(CCodePage)CCodePage.form1.htCodePages[pageName.ToLower(CRunner.cul)];if(page.htObjects.ContainsKey(fromWhere)){var objUi=page.htObjects[fromWhere];if(objUi.desc.ContainsKey(sRes)){CCodePage.form1.txtDesc.Text=objUi.desc[sRes];}return;}if(!page.htIControls.ContainsKey(fromWhere)){return;}var pageIControl=page.htIControls[fromWhere];string pageStr;Dbasic.Other.Descriptions.htDesc.TryGetValue(Dbasic.Other.Descriptions.htControlsPropetiesAndNames[pageIControl]+"_"+sRes, out pageStr);if(pageStr!=null){CCodePage.form1.txtDesc.Text=pageStr;return;}}}}string res;Dbasic.Other.Descriptions.htDesc.TryGetValue(sRes, out res);if(res!=null){CCodePage.form1.txtDesc.Text=res;}else{CCodePage.form1.txtDesc.Text="";}}private void alForms_Changed(object sender,int changedIndex){if(alFormsMenuItems==null){this.alFormsMenuItems=new List<MenuItem>();}if(changedIndex>-1){if(changedIndex==this.alFormsMenuItems.Count){var itm=new MenuItem();itm.Click+=new EventHandler(CCodePage.form1.menuLoadForm_Click);itm.Text=(String)alForms[changedIndex];alFormsMenuItems.Add(itm);}else{alFormsMenuItems.RemoveAt(changedIndex);}}else{alFormsMenuItems.Clear();foreach (String text in alForms) {var itm=new MenuItem();itm.Click+=new EventHandler(CCodePage.form1.menuLoadForm_Click);itm.Text=text;alFormsMenuItems.Add(itm);}}}public List<MenuItem> alFormsMenuItems;public MenuItem menu;
public static void UpdateKeywordsListAfterAssembliesChange(){}
}}
