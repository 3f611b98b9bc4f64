/*
 * Runs the script's list objects, each a plain ArrayList of strings that is stored in
 * CRunner.htControls and wrapped with this handler. addArrayList creates one from a running
 * script, and ShortAdd creates one from a designer description. Property then reads the member
 * word after the list's name and uses CRunner.RunCode to evaluate each argument. It advances the
 * shared Place cursor as it goes and returns it in a MethodReturn, so the caller resumes after the
 * member call.
 */
namespace Dbasic.Controls {
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using Dbasic;

	public class CArrayList:CControls {
		public CArrayList(CRunner CRunner):base(CRunner){}
		/// <summary>
		/// Member names are matched in lower case. An unknown member returns with the cursor left
		/// on the member word.
		/// </summary>
		protected override MethodReturn Property(string name,Place place,bool assign,ref Locals locals) {
			ArrayList arrayList=(ArrayList)((WrapControl)CRunner.htControls[name]).control;
			place.WordI++;
			RunReturn rr;
			string property=CRunner.nextWord(STRING,ref place).Value;
			// When assigning, one more word is skipped before any value is evaluated.
			if(assign) place.WordI++;
			int index;
			int count;
			string value;
			switch(property) {
				case "add":
					if(CRunner.GetWord(place.LineI,place.WordI).Value!="(") CRunner.ThrowError("Missing \"(\".",place.LineI);
					rr=CRunner.RunCode(place,STRING,true,ref locals);
					place=rr.place;
					place.WordI++;
					arrayList.Add(rr.vString);
					return new MethodReturn(place);
				case "insert":
					if(CRunner.GetWord(place.LineI,place.WordI).Value!="(") CRunner.ThrowError("Missing \"(\".",place.LineI);
					rr=CRunner.RunCode(place,MATH,true,ref locals);
					place=rr.place;
					place.WordI++;
					// The cast truncates toward zero, so an index of 2.9 inserts at 2.
					index=(int)rr.vDouble;
					rr=CRunner.RunCode(place,STRING,true,ref locals);
					place=rr.place;
					place.WordI++;
					arrayList.Insert(index,rr.vString);
					return new MethodReturn(place);
				case "count":
					// Count is returned as text, formatted with the runner's culture.
					return new MethodReturn(place,arrayList.Count.ToString(CRunner.cul),0);
				case "item":
					if(assign) {
						rr=CRunner.RunCode(place,MATH,true,ref locals);
						place=rr.place;
						index=(int)rr.vDouble;
						place.WordI++;
						// Two words between the index and the new value are skipped before the
						// value is evaluated.
						place.WordI++;
						rr=CRunner.RunCode(place,STRING,true,ref locals);
						place=rr.place;
						arrayList[index]=rr.vString;
					} else {
						place.WordI++;
						rr=CRunner.RunCode(place,MATH,true,ref locals);
						place=rr.place;
						index=(int)rr.vDouble;
						place.WordI++;
						// An index outside 0..Count-1 makes ArrayList throw.
						return new MethodReturn(place,arrayList[index].ToString(),0);
					}
					return new MethodReturn(place);
				case "removeat":
					if(CRunner.GetWord(place.LineI,place.WordI).Value!="(") CRunner.ThrowError("Missing \"(\".",place.LineI);
					rr=CRunner.RunCode(place,MATH,true,ref locals);
					place=rr.place;
					place.WordI++;
					arrayList.RemoveAt((int)rr.vDouble);
					return new MethodReturn(place);
				case "remove":
					if(CRunner.GetWord(place.LineI,place.WordI).Value!="(") CRunner.ThrowError("Missing \"(\".",place.LineI);
					rr=CRunner.RunCode(place,STRING,true,ref locals);
					place=rr.place;
					place.WordI++;
					arrayList.Remove(rr.vString);
					return new MethodReturn(place);
				case "indexof":
					place.WordI++;
					rr=CRunner.RunCode(place,STRING,true,ref locals);
					place=rr.place;
					value=rr.vString;
					// A comma after the value switches to the ranged search. For example,
					// indexof("b", 1, 2) searches only items 1 and 2. Either form returns -1 when
					// the value is not found.
					if(CRunner.nextWord(STRING,ref place).Value==",") {
						rr=CRunner.RunCode(place,MATH,true,ref locals);
						place=rr.place;
						index=(int)rr.vDouble;
						place.WordI++;
						rr=CRunner.RunCode(place,MATH,true,ref locals);
						place=rr.place;
						place.WordI++;
						count=(int)rr.vDouble;
						return new MethodReturn(place,arrayList.IndexOf(value,index,count).ToString(CRunner.cul),0);
					} else
						return new MethodReturn(place,arrayList.IndexOf(value).ToString(CRunner.cul),0);
				case "reverse":
					arrayList.Reverse();
					return new MethodReturn(place);
				case "sort":
					rr=CRunner.RunCode(place,MATH,true,ref locals);
					place=rr.place;
					// Mode 0 sorts case-sensitively, mode 1 sorts ignoring case, and mode 2 sorts
					// with the number comparer. Any other value leaves the list as it was. Each
					// comparer is created once and cached on the runner for later sorts.
					switch((int)rr.vDouble) {
						case 0:
							if(CRunner.caseCompare==null) CRunner.caseCompare=new Comparer(CRunner.cul);
							arrayList.Sort(CRunner.caseCompare);
							break;
						case 1:
							if(CRunner.caseNotCompare==null) CRunner.caseNotCompare=new CaseInsensitiveComparer(CRunner.cul);
							arrayList.Sort(CRunner.caseNotCompare);
							break;
						case 2:
							if(CRunner.numbersCompare==null) CRunner.numbersCompare=new Other.CCompareNumbers();
							arrayList.Sort(CRunner.numbersCompare);
							break;
					}
					place.WordI++;
					return new MethodReturn(place);
				case "clear":
					arrayList.Clear();
					return new MethodReturn(place);
				default:
					return new MethodReturn(place);
			}
		}

		public MethodReturn addArrayList(Place place,ref Locals locals) {
			place.WordI++;
			RunReturn rr=CRunner.RunCode(place,STRING,true,ref locals);
			place=rr.place;
			// The name is lower-cased so that it is stored under the same kind of key as the lists
			// made by ShortAdd.
			string varName=rr.vString.ToLower(CRunner.cul);
			place.WordI++;
			ArrayList arrayList=new ArrayList();
			CRunner.htControls.Add(varName,new WrapControl(arrayList,this));
			return new MethodReturn(place);
		}
		public override void AddRunTimeEvent(object sender,string name){}

		public override void ShortAdd(string s) {
			ArrayList arrayList=new ArrayList();
			string formName;
			string controlName;
			int left;
			int top;
			int width;
			int height;
			CBuildDesigner.ArrayListGetProperties(s,out formName,out controlName,out left,out top,out width,out height);
			// The designer line is parsed for its names and bounds, but only the control name
			// becomes the key.
			CRunner.htControls.Add(controlName.ToLower(CRunner.cul),new WrapControl(arrayList,this));
		}
	}
}
