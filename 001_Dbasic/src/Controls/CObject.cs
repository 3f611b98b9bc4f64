/*
 * Exposes instances of reflected .NET classes to the script as named controls. AddObject or
 * ShortAdd registers an empty wrapper, a member whose name starts with "new" runs a constructor,
 * and later member accesses read or write fields and properties or invoke methods through
 * reflection. doNeedBeEreh converts script arguments to each parameter's CLR type. onReturn turns
 * results back into script text and leaves the raw result in CRunner.returnObject, so a later
 * argument of object type can pick it up. Events of created objects are routed to subs named after
 * the object and event, and events raised on other threads are first marshalled to the main form's
 * thread.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Threading;
using Dbasic.Other;

namespace Dbasic.Controls {

	public class CObject : CControls {
		public CObject(CRunner CRunner) : base(CRunner) {
            // The delegate is built once here, so every cross-thread Invoke reuses the same one.
            doMethod = new EventHandler(MarshalledEvent);
		}

        /// <summary>
        /// Maps each constructed instance back to the script name it was created under, so event
        /// handlers, which only receive the instance, can find the matching sub. It is created on
        /// the first construction.
        /// </summary>
        public Hashtable htShemotAzamim = null;
        /// <summary>
        /// Hand-off slot for the sender of an event raised off the script thread; Event writes it
        /// under a lock and MarshalledEvent clears it on the main thread.
        /// </summary>
        private object eventObject = null;
        private EventHandler doMethod = null;

		/// <summary>
		/// Resolves the member named after the dot and applies it to the object's cached class
		/// info; hasama selects the write path, where the value follows one more word. Names are
		/// tried in a fixed order: fields, methods, properties, constructors, then "dispose". A
		/// field therefore shadows a method or property of the same name.
		/// </summary>
		protected override MethodReturn Property(string name, Place place, bool hasama, ref Locals locals){
			SWrapObject so = (SWrapObject)((WrapControl)CRunner.htControls[name]).control;

			object myAzam = so.Object;
			CClassInfo ci = so.ClassInfo;

			place.WordI = place.WordI + 1;
            RunReturn rr;
            string sProperty = CRunner.nextWord(true, ref place).Value;

            // Until a constructor has run, only member names beginning with "new" get past this
            // check; any other name stops with an error.
            if (myAzam == null){
                if (sProperty.Length < 3 || sProperty.Substring(0, 3) != "new"){
                    CRunner.ThrowError("Object must first be created using New method.", place.LineI);
                }
            }

            if (ci.htFields.Contains(sProperty)){
                FieldInfo fi = (FieldInfo)ci.htFields[sProperty];

                if (hasama){
                    place.WordI = place.WordI + 1;
                    fi.SetValue(myAzam, doNeedBeEreh(fi.FieldType, ref place, out rr, ref locals));
                    place = rr.place;
                    return new MethodReturn(place);
                }
                else{
                    // Reading a field returns its text form, and onReturn also stores the raw
                    // value in returnObject.
                    return new MethodReturn(place, onReturn(fi.GetValue(myAzam)), 0);
                }
            }

            if (ci.htMethods.Contains(sProperty)){
                SMethodInfo smi = (SMethodInfo)ci.htMethods[sProperty];
                MethodInfo mi = smi.methodInfo;
                object[] args = null;

                // Arguments are read in declaration order. The first skip passes the separator
                // after the method name, and the skip after each argument moves past the following
                // comma.
                if (smi.alParameters.Count > 0){
                    place.WordI = place.WordI + 1;

                    args = new object[smi.alParameters.Count];

                    for (int i = 0; i < smi.alParameters.Count; i++){
                        Type t = (Type)smi.alParameters[i];
                        args[i] = doNeedBeEreh(t, ref place, out rr, ref locals);
                        place = rr.place;
                        place.WordI = place.WordI + 1;
                    }
                }

                object result = null;

                // args stays null for a parameterless method, which Invoke accepts as an empty
                // argument list.
                result = mi.Invoke(myAzam, args);

                string sResult;

                // A null or void result becomes empty text, and returnObject keeps its earlier
                // value because onReturn is not called here.
                if (result != null){
                    sResult = onReturn(result);
                }
                else{
                    sResult = "";
                }

                return new MethodReturn(place, sResult, 0);

            }

            if (ci.htProperties.Contains(sProperty)){
                PropertyInfo pi = (PropertyInfo)ci.htProperties[sProperty];
                if (hasama){
                    place.WordI = place.WordI + 1;
                    pi.SetValue(myAzam, doNeedBeEreh(pi.PropertyType, ref place, out rr, ref locals), null);
                    place = rr.place;
                    
                    return new MethodReturn(place);
                }
                else{
                    return new MethodReturn(place, onReturn(pi.GetValue(myAzam,null)), 0);
                }
            }

			if (ci.htConstructors.Contains(sProperty)){
                SConstructInfo coni = (SConstructInfo)ci.htConstructors[sProperty];
                ConstructorInfo constructor = coni.constructInfo;
                object[] args = null;

                // Constructor arguments are read the same way as method arguments, one separator
                // word before each.
                if (coni.alParameters.Count > 0){
                    place.WordI = place.WordI + 1;

                    args = new object[coni.alParameters.Count];

                    for (int i = 0; i < coni.alParameters.Count; i++){
                        Type t = (Type)coni.alParameters[i];
                        args[i] = doNeedBeEreh(t, ref place, out rr, ref locals);
                        place = rr.place;
                        place.WordI = place.WordI + 1;
                    }
                }
                
                myAzam = constructor.Invoke(args);
                
                // The new instance is stored on the wrapper, and the wrapper is written back under
                // the same name. The instance is then recorded in htShemotAzamim and hooked to any
                // events that have matching subs.
                so.Object = myAzam;
                WrapControl wc = (WrapControl)CRunner.htControls[name];
                wc.control = so;
                CRunner.htControls[name] = wc;

                if (htShemotAzamim == null){
                    htShemotAzamim = new Hashtable();
                }
                htShemotAzamim[myAzam] = name;
                hosefErua(name, ci, myAzam);
			}
            else if (sProperty == "dispose"){
                // "dispose" disposes the instance when it implements IDisposable, then removes
                // both the instance mapping and the script name, so a later AddObject can reuse
                // the name.
                if (myAzam != null && myAzam is System.IDisposable){
                    ((System.IDisposable)myAzam).Dispose();
                }
                htShemotAzamim.Remove(myAzam);
                CRunner.htControls.Remove(name);
            }
            else{
                throw new Exception("Invalid property.");
            }

			return new MethodReturn(place);

		}

		/// <summary>
		/// Evaluates the next script expression and converts it to parameter type t; rr carries the
		/// advanced position, which callers copy back into place. Value types are converted from
		/// the expression's string or number result. Other reference types come from
		/// CRunner.returnObject, which the evaluation is relied on to leave set.
		/// </summary>
		private object doNeedBeEreh(Type t, ref Place place, out RunReturn rr, ref Locals locals){
			// string, char and bool go through the string result with the runner's culture, so
			// "true" becomes true and a one-character string becomes a char.
			if (t == typeof(string) || t == typeof(char) || t == typeof(bool)){
				rr = CRunner.RunCode(place, true, true, ref locals);
				return Convert.ChangeType(rr.vString, t, CRunner.cul);
			}
			else if (t == typeof(IntPtr)){
				rr = CRunner.RunCode(place, false, true, ref locals);
				return new IntPtr((int)rr.vDouble);
			}
			else if (t.IsPrimitive){
				rr = CRunner.RunCode(place, false, true, ref locals);
				return Convert.ChangeType(rr.vDouble, t, CRunner.cul);
			}
            else if (typeof(System.Windows.Forms.Control).IsAssignableFrom(t) || t == typeof(ArrayList)){
				rr = CRunner.RunCode(place, true, true, ref locals); // runcode must retun control name
				rr.vString = rr.vString.ToLower(CRunner.cul);
				object am;

                string formName = this.CRunner.lines[place.LineI].page.nameToLower;
                formName = CRunner.FixRuntimeControlName(rr.vString, formName);
				if (CRunner.htControls.Contains(formName)){
					am =  ((WrapControl)CRunner.htControls[formName]).control;
				}
				else{
					am = CRunner.returnObject;
				}
				return am;
			}
			else if (t == typeof(System.Drawing.Color)){
				rr = CRunner.RunCode(place, false, true, ref locals);
				return System.Drawing.Color.FromArgb((int)rr.vDouble);
			}
			else if (typeof(Stream).IsAssignableFrom(t)){
				// Peeks at the next word without advancing. A registered stream name is consumed
				// as one word, and a built rr carries the new position back; otherwise the
				// expression is evaluated and returnObject is used.
				string streamName = CRunner.nextWord(false, ref place).Value.ToLower(CRunner.cul);
				if (CRunner.htStreams.Contains(streamName)){
					place.WordI = place.WordI + 1;
					rr = new RunReturn(place, "", 0, new Word(Word.SugMila.ControlShem, "", 0, 0));
					return CRunner.htStreams[streamName];
				}
				else{
					rr = CRunner.RunCode(place, true, true, ref locals);
					return CRunner.returnObject;
				}
			}
			else{
				rr = CRunner.RunCode(place, true, true, ref locals);
				return CRunner.returnObject;
			}

		}
		/// <summary>
		/// Turns a member result into script text and stores the raw object in
		/// CRunner.returnObject, or null for a null result. Primitives and strings use
		/// culture-aware text, bools become "true" or "false" and colors their ARGB integer. Arrays
		/// become the literal "Array" and images a fixed marker string. Anything else becomes empty
		/// text while the object itself stays in returnObject.
		/// </summary>
		private string onReturn(object rt){

			if (rt == null){
				CRunner.returnObject = null;
				return "";
			}

			Type t = rt.GetType();
			CRunner.returnObject = rt;

			string sRet;

			if (t.IsPrimitive || t == typeof(string)){
				if (t == typeof(IntPtr)){
					sRet = ((IntPtr)rt).ToString();
				}
				else{
					sRet = (string)Convert.ChangeType(rt, typeof(string), CRunner.cul);
				}
				if (t == typeof(bool)){
					sRet = sRet.ToLower(CRunner.cul);
				}
			}
			else if (t.IsArray){
				sRet = "Array";
			}
			else if (typeof(System.Drawing.Image).IsAssignableFrom(t)){
				sRet = "~~";
			}
			else if (t == typeof(System.Drawing.Color)){
				System.Drawing.Color cl = (System.Drawing.Color)rt;
				sRet = cl.ToArgb().ToString(CRunner.cul);
			}
			else{
				sRet = "";
			}
			return sRet;
		}
		/// <summary>
		/// Hooks a named event on an already constructed instance at run time; eventName must match
		/// a key of the class's event table.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName){
			SWrapObject so = (SWrapObject)sender;
			object obj = so.Object;

			if (obj == null){
				throw new Exception("Object must first be created using New method.");
			}

			CClassInfo ci = so.ClassInfo;

			if (ci.htEvents.Contains(eventName)){
				EventInfo ei = (EventInfo)ci.htEvents[eventName];
				ei.AddEventHandler(obj, new EventHandler(Event));
			}
			else{
				throw new Exception("Event does not exist in object.");
			}
		}

        /// <summary>
        /// Runs on the main form's thread through Invoke. It reads and clears the hand-off slot,
        /// then starts the sub named object name, underscore, lowercased event name, such as
        /// "timer1_tick".
        /// </summary>
        private void MarshalledEvent(object sender, EventArgs e){
            object[] eventData = (object[])eventObject;
            eventObject = null;

            string name = (string)htShemotAzamim[eventData[0]];
            
            Sub subVort = CRunner.htSubs[name + "_" + ((string)eventData[1]).ToLower(CRunner.cul)];
            CRunner.StartSub(subVort.place, subVort.createVarsForEvent(name), subVort);
        }

		/// <summary>
		/// The sender is taken to be an object array holding the instance first and the event name
		/// second. On the script thread the sub starts directly. From any other thread the array is
		/// parked in eventObject, and Control.Invoke blocks until MarshalledEvent has consumed it;
		/// the lock keeps a second thread from overwriting the slot in between.
		/// </summary>
		private void Event(object sender, EventArgs e){
			if (CRunner.tdRunning != Thread.CurrentThread){
                // Handling in a thread not of the basic program
                // detecting this and throwing back in the main thread.
                lock (this){
                    eventObject = sender;
                    CRunner.mainForm.Invoke(this.doMethod);
                }
			}
			else{
                
                object[] eventData = (object[])sender;
                string name = (string)htShemotAzamim[eventData[0]];

                Sub subVort = CRunner.htSubs[name + "_" + ((string)eventData[1]).ToLower(CRunner.cul)];
                CRunner.StartSub(subVort.place, subVort.createVarsForEvent(name), subVort);
            }
		}
		/// <summary>
		/// Attaches Event only to events whose lowercased name has a sub called name, underscore,
		/// event name; instances without handler subs get no subscriptions.
		/// </summary>
		private void hosefErua(string name, CClassInfo ci, object o){

			foreach (DictionaryEntry de in ci.htEvents){
				EventInfo ei = (EventInfo)de.Value;
				string en = ei.Name.ToLower(CRunner.cul);
                if (CRunner.htSubs.ContainsKey(name + "_" + en)){
                    ei.AddEventHandler(o, new EventHandler(Event));
                }
			}
		}
        /// <summary>
        /// Parses AddObject name, className. Both are evaluated as string expressions and
        /// lowercased, and the class must exist in htClassInfo. The wrapper is registered with no
        /// instance until a "new" member is called, and Hashtable.Add throws if the name is already
        /// registered.
        /// </summary>
        public MethodReturn AddObject(Place place, ref Locals locals){

            place.WordI = place.WordI + 1; // AddObject

            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            string nameObj = rr.vString.ToLower(CRunner.cul);
            place = rr.place;

            place.WordI = place.WordI + 1; // , 

            rr = CRunner.RunCode(place, true, true, ref locals);
            place = rr.place;

            place.WordI = place.WordI + 1;

            if (!CRunner.htClassInfo.Contains(rr.vString.ToLower(CRunner.cul))){
                CRunner.ThrowError("Class name does not exist.", place.LineI);
            }
            CClassInfo ci = (CClassInfo)CRunner.htClassInfo[rr.vString.ToLower(CRunner.cul)];
            SWrapObject so = new SWrapObject();
            so.ClassInfo = ci;
            so.Object = null;
            CRunner.htControls.Add(nameObj, new WrapControl(so, this));
            return new MethodReturn(place);
        }

        public override void ShortAdd(string s){

            // Splits the designer text at the first colon, so "obj1:MyClass" gives name "obj1" and
            // class "myclass"; text without a colon makes Substring throw.
            int iColonIndex = s.IndexOf(':');
            string name = s.Substring(0, iColonIndex).ToLower(CRunner.cul);
            string className = s.Substring(iColonIndex + 1).ToLower(CRunner.cul);

            CClassInfo ci = (CClassInfo)CRunner.htClassInfo[className];
            SWrapObject so = new SWrapObject();
            so.ClassInfo = ci;
            so.Object = null;
            CRunner.htControls.Add(name, new WrapControl(so, this));
        }
	}
}
