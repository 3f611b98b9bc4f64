/*
 * Holds the registration data for one control keyword: its runtime class, type name, property list
 * and designer label. If a parser name is given, it also holds that CBuildDesigner method, looked
 * up by name. Each construction takes the next number from the shared static counter, so numbers
 * follow creation order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dbasic.Controls;
using Dbasic;

namespace Dbasic.Other
{
    public struct InternalControl
    {
        #region variables
        public static int initializedControlNum;
        public CControls Class;
        public String Type;
        public int namePlaceInAddKW;
        public int controlNum;
        public MethodInfo parser;
        public List<SProperties> properties;
        public String fullName; //how control should be written in Designer's KeyWord List
        #endregion
        public InternalControl(CControls Class, String Type, String parserMethod, int namePlaceInAddKW,
            List<SProperties> properties, String fullName)
        {
            this.Class = Class;
            this.Type = Type;
            this.namePlaceInAddKW = namePlaceInAddKW;
            // A name with no matching public method on CBuildDesigner throws here, while a null
            // name leaves parser null.
            if (parserMethod != null)
            {
                parser = typeof(CBuildDesigner).GetMethod(parserMethod);
                if (parser == null) throw new Exception("Parser method not found: " + parserMethod);
            }
            else parser = null;
            this.controlNum = ++initializedControlNum;
            this.properties = properties;
            this.fullName = fullName;
        }
    }
}
