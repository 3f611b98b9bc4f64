namespace Dbasic.Controls{using System;using System.Reflection;using System.Drawing;using System.Collections;
/// <summary>
/// Resolves the named button, advances past the "." to read the property name, then hands only the
/// shared properties to CRunner; any other name returns the current place with no value.
/// </summary>
public class Cbutton:Dbasic.Controls.CControls{public Cbutton(CRunner CRunner):base(CRunner){}protected override Dbasic.MethodReturn Property(string name,Dbasic.Place place,bool assign,ref Dbasic.Locals locals){
var btn=((Dbasic.EnhancedControls.CEnhancedButton)((Dbasic.WrapControl)this.CRunner.htControls[name]).control);
// skip the name and the "." and get the property name;
place.WordI=place.WordI+1;
var property=this.CRunner.nextWord(true,ref place).Value;
if(assign){// skip the "="
place.WordI=place.WordI+1;}
if(this.CRunner.htSharedProperties.Contains(property)){return this.CRunner.SharedProperties(btn, property, ref place, assign, ref locals);}
// Parses "add form, name, left, top, width, height, text" and steps over one separator word after
// each argument. Numeric arguments are truncated by the int cast, so 10.9 becomes 10.
return new Dbasic.MethodReturn(place);}public Dbasic.MethodReturn addButton(Place place,ref Locals locals){
Dbasic.EnhancedControls.CEnhancedButton btn;Dbasic.RunReturn runReturn;string name,caption;int left=-1,top=-1,width=-1,height=-1;System.Drawing.Color foreColor=System.Drawing.Color.Black;
// skip the keyword add
place.WordI=place.WordI+1;
// in which form?
var immediateFormOrVar=this.CRunner.nextWord(false,ref place);// if it is an Immediate
// A bare word is used as the form name only when it already names a control; any other word is
// evaluated as an expression whose string value names the form.
string formVarName;if((immediateFormOrVar.KeyWord&Dbasic.Other.CConstants.Immediate)==Dbasic.Other.CConstants.Immediate&&this.CRunner.htControls.Contains(immediateFormOrVar.Value.ToLower(CRunner.cul))){// skip the Immediate
formVarName=this.CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);}else{// if it's not an Immediate, RunCode to get the value of FormOrVar
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;formVarName=runReturn.vString.ToLower(CRunner.cul);}
// skip the comma
place.WordI=place.WordI+1;
// name, left, top, width, height and text are comma delimited, get name of button
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;name=runReturn.vString.ToLower(CRunner.cul);
// skip the comma
place.WordI=place.WordI+1;
// get left
runReturn=this.CRunner.RunCode(place,false,true,ref locals);place=runReturn.place;left=(int)runReturn.vDouble;
// skip the comma
place.WordI=place.WordI+1;
// get top
runReturn=this.CRunner.RunCode(place,false,true,ref locals);place=runReturn.place;top=(int)runReturn.vDouble;
// skip the comma
place.WordI=place.WordI+1;
// get width
runReturn=this.CRunner.RunCode(place,false,true,ref locals);place=runReturn.place;width=(int)runReturn.vDouble;
// skip the comma
place.WordI=place.WordI+1;
// get height
runReturn=this.CRunner.RunCode(place,false,true,ref locals);place=runReturn.place;height=(int)runReturn.vDouble;
// skip the comma
place.WordI=place.WordI+1;
// get button text
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;caption=runReturn.vString;
// skip the comma
System.Drawing.Color designColor=System.Drawing.Color.FromArgb(-2830136);
// The form is looked up before the button is listed in htControls, and the button joins it after,
// so neither a missing form nor a duplicate name leaves a trace.
place.WordI=place.WordI+1;
// create button and set properties
btn=new Dbasic.EnhancedControls.CEnhancedButton();btn.name=name;btn.Left=left;btn.Top=top;btn.Height=height;btn.Width=width;btn.Text=caption;btn.BackColor=designColor;btn.ForeColor=foreColor;btn.Visible=true;var formControl=(System.Windows.Forms.Control)((Dbasic.WrapControl)this.CRunner.htControls[formVarName]).control;
// add it to the list of controls
this.CRunner.htControls.Add(name,new Dbasic.WrapControl(btn,this));
// add it to the right form
formControl.Controls.Add(btn);this.AddEvents(btn);return new Dbasic.MethodReturn(place);}private void AddEvents(Dbasic.EnhancedControls.CEnhancedButton btn){if(this.CRunner.htSubs.ContainsKey(btn.name+"_click")){btn.Click+=new System.EventHandler(this.Click);}
// Handlers are attached only when a matching sub exists, so a button named "ok" raises Click only
// if "ok_click" is defined. Subs added later need AddRunTimeEvent.
if(this.CRunner.htSubs.ContainsKey(btn.name+"_keypress")){btn.KeyPress+=new System.Windows.Forms.KeyPressEventHandler(this.KeyPress);}}public override void AddRunTimeEvent(object sender,string eventName){var btn=(Dbasic.EnhancedControls.CEnhancedButton)sender;switch(eventName){case "click":btn.Click+=new System.EventHandler(this.Click);break;
// KeyPress passes the typed character first and the button name second to the event sub's
// variables.
case "keypress":btn.KeyPress+=new System.Windows.Forms.KeyPressEventHandler(this.KeyPress);break;}}private void Click(object sender,System.EventArgs e){var btn=(Dbasic.EnhancedControls.CEnhancedButton)sender;var sub=this.CRunner.htSubs[btn.name+"_click"];this.CRunner.StartSub(sub.place,sub.createVarsForEvent(new string[]{btn.name}),sub);}private void KeyPress(object sender,System.Windows.Forms.KeyPressEventArgs e){var btn=(Dbasic.EnhancedControls.CEnhancedButton)sender;var sub=this.CRunner.htSubs[btn.name+"_keypress"];this.CRunner.StartSub(sub.place,sub.createVarsForEvent(new string[]{e.KeyChar.ToString(CRunner.cul), btn.name}),sub);}public override void ShortAdd(string s){
// Builds a button from a designer string; unlike addButton it also applies enabled state, colours
// and font size from that string.
Dbasic.EnhancedControls.CEnhancedButton btn=new Dbasic.EnhancedControls.CEnhancedButton();
float fontSize;int left,top,width,height;string name,caption,form;System.Drawing.Color backColor,foreColor;bool isEnabled,isVisible;
// the string returned by the editor will be in the format : form,name,left,top,width,height,caption,backcolor,forecolor,enabled,visible,font size;
CBuildDesigner.ButtonGetProperties(s,out form,out name,out left,out top,out width,out height,out caption,out backColor,out foreColor,out isEnabled,out isVisible,out fontSize);
// create button and set properties
btn.name=name.ToLower(CRunner.cul);btn.Left=left;btn.Top=top;btn.Width=width;btn.Height=height;btn.Text=caption;btn.BackColor=backColor;btn.ForeColor=foreColor;btn.Enabled=isEnabled;btn.Visible=isVisible;btn.Font=new System.Drawing.Font(btn.Font.Name,fontSize,btn.Font.Style);
// add it to the list of controls
this.CRunner.htControls.Add(btn.name,new Dbasic.WrapControl(btn,this));
// add it to the right form
var formControl=(System.Windows.Forms.Control)((Dbasic.WrapControl)this.CRunner.htControls[form]).control;formControl.Controls.Add(btn);this.AddEvents(btn);}}}
