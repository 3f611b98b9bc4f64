namespace Dbasic.Controls{using System;using System.Reflection;using System.Drawing;using System.Collections;using System.Collections.Generic;public class CCheckBox:Dbasic.Controls.CControls{public CCheckBox(CRunner CRunner):base(CRunner){}protected override Dbasic.MethodReturn Property(string name,Dbasic.Place place,bool assign,ref Dbasic.Locals locals){
// With no "." after the name, the property defaults to "checked", so a bare check box name reads
// or sets its state.
var cbx=((Dbasic.EnhancedControls.CEnhancedCheckBox)((Dbasic.WrapControl)this.CRunner.htControls[name]).control);string property;
// skip the name and the "." and get the property name;
if(this.CRunner.CheckNextWord(place)){if(this.CRunner.nextWord(false,ref place).Value!="."){property="checked";}else{// skip the name and the "."
place.WordI=place.WordI+1;property=this.CRunner.nextWord(true,ref place).Value;}}else{property="checked";}
if(assign){// skip the "="
place.WordI=place.WordI+1;}
// Assignment accepts only "true", "1", "false" or "0"; any other value raises a syntax error. A
// read returns "true" or "false" in lower case.
switch(property){case "checked":if(assign){var runReturn=this.CRunner.RunCode(place, true, true, ref locals);place=runReturn.place;if(runReturn.vString=="false"||runReturn.vString=="0"){cbx.Checked=false;return new Dbasic.MethodReturn(place);}if(runReturn.vString=="true"||runReturn.vString=="1"){cbx.Checked=true;return new Dbasic.MethodReturn(place);}this.CRunner.ThrowError("Syntax error",place.LineI);}else{return new Dbasic.MethodReturn(place,cbx.Checked.ToString(CRunner.cul).ToLower(CRunner.cul),0);}break;}if(this.CRunner.htSharedProperties.Contains(property)){return this.CRunner.SharedProperties(cbx, property, ref place, assign, ref locals);}return new Dbasic.MethodReturn(place);}public Dbasic.MethodReturn addCheckBox(Place place,ref Locals locals){
Dbasic.EnhancedControls.CEnhancedCheckBox cbx;Dbasic.RunReturn runReturn;string name,caption;int left=-1,top=-1,width=-1,height=-1;System.Drawing.Color foreColor=System.Drawing.Color.Black;
// skip the keyword add
place.WordI=place.WordI+1;
// in which form?
var immediateFormOrVar=this.CRunner.nextWord(false,ref place);// if it is an Immediate
// As with buttons, a bare word is a form name only if it is already a listed control; otherwise it
// is evaluated.
string formVarName;if((immediateFormOrVar.KeyWord&Dbasic.Other.CConstants.Immediate)==Dbasic.Other.CConstants.Immediate&&this.CRunner.htControls.Contains(immediateFormOrVar.Value.ToLower(CRunner.cul))){// skip the Immediate
formVarName=this.CRunner.nextWord(true,ref place).Value.ToLower(CRunner.cul);}else{// if it's not an Immediate, RunCode to get the value of FormOrVar
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;formVarName=runReturn.vString.ToLower(CRunner.cul);}
// skip the comma
place.WordI=place.WordI+1;
// name, left, top, width, height and text are comma delimited, get name of checkbox
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;name=runReturn.vString.ToLower(Dbasic.CRunner.cul);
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
// get checkbox text
runReturn=this.CRunner.RunCode(place,true,true,ref locals);place=runReturn.place;caption=runReturn.vString;
// skip the comma
System.Drawing.Color designColor=System.Drawing.Color.FromArgb(-2830136);
// The form is looked up before the check box is listed in htControls, and the box joins it after,
// so neither a missing form nor a duplicate name leaves a trace.
place.WordI=place.WordI+1;
// create checkbox and set properties
cbx=new Dbasic.EnhancedControls.CEnhancedCheckBox();cbx.name=name;cbx.Left=left;cbx.Top=top;cbx.Height=height;cbx.Width=width;cbx.Text=caption;cbx.BackColor=designColor;cbx.ForeColor=foreColor;cbx.Visible=true;var formControl=(System.Windows.Forms.Control)((Dbasic.WrapControl)this.CRunner.htControls[formVarName]).control;
// add it to the list of controls
this.CRunner.htControls.Add(name,new Dbasic.WrapControl(cbx,this));
// add it to the right form
formControl.Controls.Add(cbx);this.AddEvents(cbx);return new Dbasic.MethodReturn(place);}private void AddEvents(Dbasic.EnhancedControls.CEnhancedCheckBox cbx){if(this.CRunner.htSubs.ContainsKey(cbx.name+"_click")){cbx.Click+=new System.EventHandler(this.Click);}}public override void AddRunTimeEvent(object sender,string eventName){var cbx=(Dbasic.EnhancedControls.CEnhancedCheckBox)sender;switch(eventName){case "click":cbx.Click+=new System.EventHandler(this.Click);break;}}private void Click(object sender,System.EventArgs e){var cbx=(Dbasic.EnhancedControls.CEnhancedCheckBox)sender;
// we must be sure that all the parents are active
System.Windows.Forms.Control parent;if(cbx.Parent is System.Windows.Forms.Form){if(cbx.Parent is Dbasic.EnhancedControls.CEnhancedForm&&!((Dbasic.EnhancedControls.CEnhancedForm)cbx.Parent).activeState){
// the form is not Active, return
return;}}else{for (parent = cbx;; ) {if(parent.Parent is System.Windows.Forms.Form){break;}parent=parent.Parent;}if(parent.Parent is Dbasic.EnhancedControls.CEnhancedForm&&!((Dbasic.EnhancedControls.CEnhancedForm)parent.Parent).activeState){
// one of the parents is not Active, return
return;}}var sub=this.CRunner.htSubs[cbx.name+"_click"];this.CRunner.StartSub(sub.place,sub.createVarsForEvent(new string[]{cbx.name}),sub);}public override void ShortAdd(string s){
// Designer path: the string also carries the checked state, applied after enabled and visible.
Dbasic.EnhancedControls.CEnhancedCheckBox cbx=new Dbasic.EnhancedControls.CEnhancedCheckBox();
float fontSize;int left,top,width,height;string name,caption,form;System.Drawing.Color backColor,foreColor;bool isEnabled,isVisible,isChecked;
// the string returned by the editor will be in the format : form,name,left,top,width,height,caption,backcolor,forecolor,enabled,visible,checked,font size;
CBuildDesigner.CheckBoxGetProperties(s,out form,out name,out left,out top,out width,out height,out caption,out backColor,out foreColor,out isEnabled,out isVisible,out isChecked,out fontSize);
// create checkbox and set properties
cbx.name=name.ToLower(CRunner.cul);cbx.Left=left;cbx.Top=top;cbx.Width=width;cbx.Height=height;cbx.Text=caption;cbx.BackColor=backColor;cbx.ForeColor=foreColor;cbx.Enabled=isEnabled;cbx.Visible=isVisible;cbx.Checked=isChecked;cbx.Font=new System.Drawing.Font(cbx.Font.Name,fontSize,cbx.Font.Style);
// add it to the list of controls
this.CRunner.htControls.Add(cbx.name,new Dbasic.WrapControl(cbx,this));
// add it to the right form
var formControl=(System.Windows.Forms.Control)((Dbasic.WrapControl)this.CRunner.htControls[form]).control;formControl.Controls.Add(cbx);this.AddEvents(cbx);}}}
