/*
 * Exposes a table control to scripts: Property reads a method name from the script words,
 * evaluates that method's arguments with CRunner.RunCode, and acts on the control's DataTable and
 * on the grid column styles in TableStyles[0]. Those two collections are kept in the same order,
 * so a column's ordinal in the DataTable is also the index of its grid style, and removecol,
 * colname and selectcell depend on that. Row numbers passed to removerow and cell index the
 * DataTable's DefaultView, so a filter or sort set through filter or tablesort changes which row a
 * number means. savexml and loadxml go through a DataSet that carries the schema, while SaveCSV,
 * LoadCSV and ReadWord handle delimited text, with all file names resolved against CRunner.b4pDir.
 * Tables are created either from a designer description in ShortAdd or from a script call in
 * addTable; both register the control in CRunner.htControls under its lower-cased name and attach
 * the selection handler when the script has a matching sub.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Dbasic.EnhancedControls;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing;
using Dbasic.Other;

namespace Dbasic.Controls
{
    /// <summary>
    /// Handler for table controls; each table it creates is registered with this instance as its
    /// handler in the WrapControl.
    /// </summary>
    public class CTable : CControls
    {
        public CTable(CRunner CRunner)
            : base(CRunner)
        {
        }

        /// <summary>
        /// Dispatches one method or property call on the table named name, consuming script words
        /// from place and returning the place after them. Read forms return their value as a string
        /// inside MethodReturn; assign is true when the script sets a value, and several cases then
        /// parse their arguments differently.
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool assign, ref Locals locals)
        {
            // The entry under name must wrap a CEnhancedTable, otherwise this cast throws.
            CEnhancedTable table = (CEnhancedTable)((WrapControl)CRunner.htControls[name]).control;
            DataTable dt = table.dataTable;

            //get method name
            place.WordI++;
            RunReturn rt;
            // The method name is read after advancing one word, and the returned place stays on
            // the name so each case starts its argument parsing from there.
            string method = CRunner.nextWord(true, ref place).Value;
            // The assigned form has one more word before its arguments, which is skipped here
            // before any case runs.
            if (assign) place.WordI++;
            switch (method)
            {
                case "addcol":
                    //find type
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    string type = null;
                    // Type code 2 gives a Double column and 1 a String column; any other code
                    // leaves type null, and the Type.GetType call when the column is added then
                    // throws.
                    switch ((int)rt.vDouble)
                    {
                        case 2: type = "System.Double"; break;
                        case 1: type = "System.String"; break;
                    }

                    //get name
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    string colName = rt.vString;

                    //create column
                    DataGridTextBoxColumn col = NewColumnStyle(colName);
                    // The third argument is the width in script units, scaled by fixX and
                    // truncated: a width of 60 with fixX 1.5 becomes 90 pixels.
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    bool unique = false;
                    col.Width = (int)(rt.vDouble * CRunner.fixX);
                    // An optional fourth argument sets uniqueness; only "false" or "0" turn it
                    // off, and any other text turns it on.
                    if (CRunner.nextWord(true, ref place).Value == ",")
                    {
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        if (rt.vString == "false" || rt.vString == "0") unique = false; else unique = true;
                        place.WordI++;
                    }
                    // The data column is added before the grid style, so a column that cannot be
                    // added leaves no style and the two collections stay in the same order.
                    // removecol relies on this by using the column ordinal as the style index.
                    dt.Columns.Add(colName, Type.GetType(type));
                    table.TableStyles[0].GridColumnStyles.Add(col);
                    int n;
                    // Existing rows get 0 or an empty string first, so AllowDBNull can be set to
                    // false below without existing nulls breaking that rule.
                    for (n = 0; n < dt.Rows.Count; n++)
                    {
                        if (type == "System.Double") dt.Rows[n][colName] = 0; else dt.Rows[n][colName] = "";
                    }
                    dt.Columns[colName].AllowDBNull = false;
                    // Every existing row now holds the same default, so with two or more rows a
                    // unique column cannot be satisfied and setting this fails.
                    dt.Columns[colName].Unique = unique;
                    return new MethodReturn(place);
                case "filter":
                    // The filter text is used as a DataView RowFilter expression, so it follows
                    // that syntax; an empty string shows all rows again.
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    dt.DefaultView.RowFilter = rt.vString;
                    return new MethodReturn(place);
                case "tablesort":
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // The text is a DataView Sort expression; it reorders what the grid shows and
                    // therefore what a row number means in removerow and cell.
                    dt.DefaultView.Sort = rt.vString;
                    return new MethodReturn(place);
                case "addrow":
                    //get values
                    object[] val = new object[dt.Columns.Count];
                    int i = 0;
                    // A ")" right after the current word means no values were given, so every
                    // column falls through to the defaults below.
                    if (CRunner.GetWord(place.LineI, place.WordI + 1).Value == ")")
                    {
                        place.WordI += 1;
                    }
                    else
                    {
                        // The position is stepped back one word so the loop's nextWord lands on
                        // each separator in turn and stops at ")".
                        place.WordI--;
                        while (CRunner.nextWord(true, ref place).Value != ")" && i < dt.Columns.Count)
                        {
                            // Each value is evaluated by its column's type, read as a number for
                            // Double columns and as text otherwise; arguments beyond the column
                            // count end the loop.
                            if (dt.Columns[i].DataType == Type.GetType("System.Double"))
                            {
                                rt = CRunner.RunCode(place, false, true, ref locals);
                                place = rt.place;
                                val[i] = rt.vDouble;
                            }
                            else
                            {
                                rt = CRunner.RunCode(place, true, true, ref locals);
                                place = rt.place;
                                val[i] = rt.vString;
                            }
                            i++;
                        }
                    }
                    // Columns left without a value get 0.0 or "": with columns (Double, String,
                    // Double) and two arguments, the third becomes 0.0.
                    if (i < dt.Columns.Count)
                    {
                        do
                        {
                            if (dt.Columns[i].DataType == Type.GetType("System.Double"))
                            {
                                val[i] = 0.0;
                            }
                            else
                            {
                                val[i] = "";
                            }
                            i++;
                        }
                        while (i < dt.Columns.Count);
                    }
                    dt.Rows.Add(val);
                    return new MethodReturn(place);
                case "removerow":
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // The row number indexes the filtered and sorted view, not dt.Rows, so it
                    // matches the order the grid shows.
                    dt.DefaultView[(int)rt.vDouble].Delete();
                    // Accepting the change removes the deleted row from dt.Rows at once, so it
                    // neither lingers as a deleted row nor is written by the savers.
                    dt.AcceptChanges();
                    return new MethodReturn(place);
                case "removecol":
                    // Any row filter is dropped before the removal, whichever column it names; the
                    // sort is kept.
                    dt.DefaultView.RowFilter = "";
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // The ordinal must be read before Remove, and it is also the index of the
                    // column's grid style because the two collections are kept in the same order.
                    int colIndex = dt.Columns[rt.vString].Ordinal;
                    dt.Columns.Remove(rt.vString);
                    table.TableStyles[0].GridColumnStyles.RemoveAt(colIndex);
                    dt.AcceptChanges();
                    return new MethodReturn(place);
                case "clear":
                    // Only rows are removed; columns, grid styles, filter and sort remain.
                    dt.Clear();
                    dt.AcceptChanges();
                    return new MethodReturn(place);
                case "cell":
                    // Assigned form: column name, then row number, then two words are skipped
                    // before the value, which is evaluated by the column's type and written into
                    // the view row.
                    if (assign)
                    {
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        string cellColName = rt.vString;
                        place.WordI++;
                        rt = CRunner.RunCode(place, false, true, ref locals);
                        place = rt.place;
                        place.WordI++;
                        place.WordI++;
                        int rowNum = (int)rt.vDouble;
                        if (dt.Columns[cellColName].DataType == Type.GetType("System.Double"))
                        {
                            rt = CRunner.RunCode(place, false, true, ref locals);
                            dt.DefaultView[rowNum][cellColName] = rt.vDouble;
                        }
                        else
                        {
                            rt = CRunner.RunCode(place, true, true, ref locals);
                            dt.DefaultView[rowNum][cellColName] = rt.vString;
                        }
                        place = rt.place;
                        // Committing the edit right away leaves no pending change on the row.
                        dt.AcceptChanges();
                        return new MethodReturn(place);
                    }
                    else
                    {
                        // The read form skips one more word before its column name than the
                        // assigned form does, then reads the row number and returns the cell as
                        // text.
                        place.WordI++;
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        string cellColName = rt.vString;
                        place.WordI++;
                        rt = CRunner.RunCode(place, false, true, ref locals);
                        place = rt.place;
                        place.WordI++;
                        if (dt.Columns[cellColName].DataType == Type.GetType("System.Double"))
                        {
                            // Double cells are formatted with CRunner.cul, so the decimal
                            // separator follows that culture rather than the machine's.
                            return new MethodReturn(place, ((double)dt.DefaultView[(int)rt.vDouble][cellColName]).ToString(CRunner.cul));
                        }
                        else
                        {
                            return new MethodReturn(place, dt.DefaultView[(int)rt.vDouble][cellColName].ToString());
                        }
                    }
                case "selectedrow":
                    // RowNumber is the grid's row, which follows the DefaultView order the grid
                    // displays.
                    return new MethodReturn(place, table.CurrentCell.RowNumber.ToString(CRunner.cul));
                case "selectedcol":
                    // The grid column number is turned into a column name through the styles,
                    // relying on styles and data columns sharing one order.
                    return new MethodReturn(place, table.TableStyles[0].GridColumnStyles[table.CurrentCell.ColumnNumber].MappingName);
                case "colname":
                    place.WordI++;
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // Returns the mapping name of the style at a zero-based index; an index
                    // outside the styles throws.
                    return new MethodReturn(place, table.TableStyles[0].GridColumnStyles[(int)rt.vDouble].MappingName);
                case "colnumber":
                    place.WordI++;
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // Returns the column's ordinal, which by the kept order is also its grid
                    // column number.
                    return new MethodReturn(place, dt.Columns[rt.vString].Ordinal.ToString(CRunner.cul));
                case "colwidth":
                    if (assign)
                    {
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        place.WordI++;
                        place.WordI++;
                        string widthColName = rt.vString;
                        rt = CRunner.RunCode(place, false, true, ref locals);
                        place = rt.place;
                        // Width is set through the style found by mapping name and scaled by fixX
                        // the same way addcol does.
                        table.TableStyles[0].GridColumnStyles[widthColName].Width = (int)(rt.vDouble * CRunner.fixX);
                        return new MethodReturn(place);
                    }
                    else
                    {
                        place.WordI++;
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        place.WordI++;
                        // The stored pixel width is divided by fixX, undoing the scaling used when
                        // setting it: 90 pixels with fixX 1.5 reads back as 60.
                        return new MethodReturn(place, (table.TableStyles[0].GridColumnStyles[rt.vString].Width / CRunner.fixX).ToString(CRunner.cul));
                    }
                case "savexml":
                    // Sort and filter are saved here because the finally block puts them back
                    // after the table has passed through the temporary DataSet.
                    string sort = dt.DefaultView.Sort;
                    string filter = dt.DefaultView.RowFilter;
                    DataSet xmlDs = new DataSet("temp");
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // A DataTable can belong to only one DataSet. Clearing the set afterwards,
                    // also when the save fails, releases dt so this can run again.
                    xmlDs.Tables.Add(dt);
                    XmlTextWriter xw = null;
                    try
                    {
                        xw = new XmlTextWriter(Path.Combine(CRunner.b4pDir, rt.vString), Encoding.UTF8);
                        // WriteSchema stores column names and types with the rows, which loadxml
                        // reads back through ReadSchema to rebuild Double and String columns.
                        xmlDs.WriteXml(xw, System.Data.XmlWriteMode.WriteSchema);
                    }
                    finally
                    {
                        xmlDs.Tables.Clear();
                        dt.DefaultView.Sort = sort;
                        dt.DefaultView.RowFilter = filter;
                        if (xw != null) xw.Close();
                        // The grid is pointed at the view again after the table was detached from
                        // the temporary set.
                        table.DataSource = dt.DefaultView;
                    }
                    // Reached only when writing succeeded, since an exception leaves through the
                    // finally block.
                    dt.AcceptChanges();
                    return new MethodReturn(place);
                case "loadxml":
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    XmlTextReader xr = new XmlTextReader(Path.Combine(CRunner.b4pDir, rt.vString));
                    // With DTD processing prohibited, a file that contains a DTD makes ReadXml
                    // throw rather than being read.
                    xr.DtdProcessing = DtdProcessing.Prohibit;
                    DataSet loadedDs = new DataSet("temp");
                    try
                    {
                        loadedDs.ReadXml(xr, System.Data.XmlReadMode.ReadSchema);
                    }
                    finally
                    {
                        xr.Close();
                    }
                    // Grid styles are rebuilt from the loaded schema. The old ones are cleared
                    // after reading, so a read failure leaves them in place.
                    table.TableStyles[0].GridColumnStyles.Clear();
                    // One style per loaded column is added in column order, keeping style index
                    // equal to column ordinal; the widths are left at the style default.
                    foreach (DataColumn dc in loadedDs.Tables[0].Columns)
                    {
                        table.TableStyles[0].GridColumnStyles.Add(NewColumnStyle(dc.ColumnName));
                    }
                    // The first table of the file replaces the previous DataTable as the grid
                    // source and as table.dataTable; a file without any table makes Tables[0]
                    // throw.
                    table.DataSource = loadedDs.Tables[0].DefaultView;
                    dt = loadedDs.Tables[0];
                    table.dataTable = dt;
                    // The loaded table gets CRunner.cul as its locale, the culture the rest of
                    // this code uses to format and parse numbers.
                    dt.Locale = CRunner.cul;
                    // Clearing the set detaches the loaded table so a later savexml can add it to
                    // its own DataSet.
                    loadedDs.Tables.Clear();
                    loadedDs = null;
                    return new MethodReturn(place);
                case "savecsv":
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    string path = rt.vString;
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // Only the first character of the separator argument is used; an empty string
                    // throws here.
                    char sep = rt.vString[0];
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    bool headers;
                    if (rt.vString == "false" || rt.vString == "0") headers = false; else headers = true;
                    // The CSV is written from dt.Rows, so filter and sort do not affect which rows
                    // are saved or their order.
                    SaveCSV(path, sep, headers, dt);
                    return new MethodReturn(place);
                case "loadcsv":
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    string loadPath = rt.vString;
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    char loadSep = rt.vString[0];
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    bool headerExist;
                    if (rt.vString == "false" || rt.vString == "0") headerExist = false; else headerExist = true;
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    bool createColumns;
                    if (rt.vString == "false" || rt.vString == "0") createColumns = false; else createColumns = true;
                    // Arguments are path, separator, whether the first line is a header, and
                    // whether to rebuild the columns from the file instead of matching the
                    // existing ones.
                    LoadCSV(loadPath, loadSep, headerExist, createColumns, dt, table, place);
                    return new MethodReturn(place);
                case "colcount":
                    return new MethodReturn(place, dt.Columns.Count.ToString());
                case "rowcount":
                    // Counts rows in the view, so rows hidden by the filter are not included.
                    return new MethodReturn(place, dt.DefaultView.Count.ToString());
                case "selectcell":
                    rt = CRunner.RunCode(place, true, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    string selectColName = rt.vString;
                    rt = CRunner.RunCode(place, false, true, ref locals);
                    place = rt.place;
                    place.WordI++;
                    // The grid cell takes the row first and the column ordinal second, which works
                    // as a grid column number because of the kept order.
                    table.CurrentCell = new DataGridCell((int)rt.vDouble, dt.Columns[selectColName].Ordinal);
                    return new MethodReturn(place);
                case "casesensitive":
                    // Only "true", "1", "false" and "0" are accepted; any other text reports a
                    // syntax error.
                    if (assign)
                    {
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        if (rt.vString == "false" || rt.vString == "0")
                        {
                            dt.CaseSensitive = false;
                            return new MethodReturn(place);
                        }
                        if (rt.vString == "true" || rt.vString == "1")
                        {
                            dt.CaseSensitive = true;
                            return new MethodReturn(place);
                        }
                        CRunner.ThrowError("Syntax error", place.LineI);
                    }
                    else return new MethodReturn(place, dt.CaseSensitive.ToString(CRunner.cul).ToLower(CRunner.cul));
                    break;
                case "color":
                    if (!assign) 
                    {
                        // Colours are read as the ARGB integer in text form, so opaque red reads
                        // as -65536.
                        return new MethodReturn(place, table.propColor.ToArgb().ToString(CRunner.cul));
                    }
                    table.propColor = CRunner.GetColor(ref place, ref locals);
                    return new MethodReturn(place);
                case "fontcolor":
                    if (!assign) 
                    {
                        return new MethodReturn(place, table.ForeColor.ToArgb().ToString(CRunner.cul));
                    }
                    table.ForeColor = CRunner.GetColor(ref place, ref locals);
                    return new MethodReturn(place);
                case "headercolor":
                    if (!assign)
                    {
                        return new MethodReturn(place, table.HeaderBackColor.ToArgb().ToString(CRunner.cul));
                    }
                    table.HeaderBackColor = CRunner.GetColor(ref place, ref locals);
                    return new MethodReturn(place);
                case "linescolor":
                    if (!assign) 
                    {
                        return new MethodReturn(place, table.GridLineColor.ToArgb().ToString(CRunner.cul));
                    }
                    table.GridLineColor = CRunner.GetColor(ref place, ref locals);
                    return new MethodReturn(place);
                case "headerfontcolor":
                    if (!assign) 
                    {
                        return new MethodReturn(place, table.HeaderForeColor.ToArgb().ToString(CRunner.cul));
                    }
                    table.HeaderForeColor = CRunner.GetColor(ref place, ref locals);
                    return new MethodReturn(place);
                case "headervisible":
                    if (assign)
                    {
                        rt = CRunner.RunCode(place, true, true, ref locals);
                        place = rt.place;
                        if (rt.vString == "false" || rt.vString == "0")
                        {
                            table.ColumnHeadersVisible = false;
                            return new MethodReturn(place);
                        }
                        if (rt.vString == "true" || rt.vString == "1")
                        {
                            table.ColumnHeadersVisible = true;
                            return new MethodReturn(place);
                        }
                        CRunner.ThrowError("Syntax error", place.LineI);
                    }
                    else return new MethodReturn(place, table.ColumnHeadersVisible.ToString(CRunner.cul).ToLower(CRunner.cul));
                    break;
            }
            // Names not matched above go to the shared property handler when registered there;
            // otherwise the call does nothing and returns the current place.
            if (CRunner.htSharedProperties.Contains(method)) return CRunner.SharedProperties(table, method, ref place, assign, ref locals);
            return new MethodReturn(place);
        }

        /// <summary>
        /// Writes every row of dt as UTF-8 delimited text, overwriting the file; each field goes
        /// through Word, and every line ends with CR LF.
        /// </summary>
        void SaveCSV(string fileName, char sep, bool includeHeader, DataTable dt)
        {
            int cols = dt.Columns.Count;
            bool[] isDouble = new bool[cols];
            StringBuilder csv = new StringBuilder();
            // A field is quoted when it contains a quote, CR, LF or the separator character
            // itself.
            char[] problemChars = ("\"\r\n" + sep).ToCharArray();
            using (StreamWriter sw = new StreamWriter(Path.Combine(CRunner.b4pDir, fileName), false, Encoding.UTF8))
            {
                int i;
                for (i = 0; i < cols; i++)
                {
                    if (includeHeader) csv.Append(Word(dt.Columns[i].ColumnName, problemChars, sep));
                    // Column types are cached once so the row loop knows which cells to cast to
                    // double and format with CRunner.cul.
                    if (dt.Columns[i].DataType == Type.GetType("System.Double")) isDouble[i] = true; else isDouble[i] = false;
                }
                if (includeHeader)
                {
                    // Each field adds a trailing separator, so the last one is overwritten with CR
                    // before LF is added. With zero columns csv is empty and this index throws.
                    csv[csv.Length - 1] = '\r';
                    csv.Append('\n');
                }
                // Each field is appended with a trailing separator, and the last one is then
                // overwritten with CR and followed by LF.
                foreach (DataRow row in dt.Rows)
                {
                    for (i = 0; i < cols; i++)
                    {
                        if (isDouble[i])
                        {
                            csv.Append(Word(((double)row[i]).ToString(CRunner.cul), problemChars, sep));
                        }
                        else
                        {
                            csv.Append(Word((string)row[i], problemChars, sep));
                        }
                    }
                    csv[csv.Length - 1] = '\r';
                    csv.Append('\n');
                }
                // The whole text is built in memory and written once, so the file is only written
                // after every row has been formatted.
                sw.Write(csv);
            }
        }

        /// <summary>
        /// Returns the field followed by sep, wrapped in quotes with inner quotes doubled when it
        /// holds any problem character.
        /// </summary>
        private string Word(string word, char[] problemChars, char sep)
        {
            if (word.IndexOfAny(problemChars) > -1)
            {
                word = "\"" + word + "\"";
                // The search starts after the opening quote and stops before the closing one, and
                // each doubled quote is skipped: b"c becomes "b"c" and then "b""c".
                for (int i = word.IndexOf('\"', 1); i > -1 && i < word.Length - 1; i = word.IndexOf("\"", i + 2))
                {
                    word = word.Insert(i, "\"");
                }
            }
            return word + sep;
        }

        /// <summary>
        /// Reads a whole delimited file into dt, either replacing its columns with String columns
        /// taken from the first line or checking that the first line matches the existing columns;
        /// existing rows are kept in the second case.
        /// </summary>
        private void LoadCSV(string fileName, char sep, bool headerExist, bool createColumns, DataTable dt, CEnhancedTable table, Place place)
        {
            try
            {
                using (StreamReader sr = new StreamReader(Path.Combine(CRunner.b4pDir, fileName), Encoding.UTF8))
                {
                    // The grid is detached while columns and rows change and is pointed back at
                    // the view in the finally block, also when reading fails.
                    table.DataSource = null;
                    StringBuilder sb = new StringBuilder();
                    // The file is read in 4096-character blocks into one string, so parsing below
                    // works on the whole file in memory.
                    char[] buffer = new char[4096];
                    int read = 0;
                    while ((read = sr.Read(buffer, 0, 4096)) > 0)
                    {
                        sb.Append(buffer, 0, read);
                    }
                    string data;
                    // Bare line feeds of a file without CR become CRLF, and a final CRLF is
                    // ensured, so every record, including the last, ends with the '\r' the parsers
                    // look for. An empty file throws here.
                    if (sb.ToString().IndexOf('\r') == -1) sb.Replace("\n", "\r\n");
                    // Example: "a,b\nc,d" has no CR, so it becomes "a,b\r\nc,d\r\n".
                    if (sb[sb.Length - 1] != '\n') data = sb.ToString() + "\r\n";
                    else data = sb.ToString();
                    int i = 0, quotePos;
                    int pos;
                    int j;
                    ArrayList firstFields = new ArrayList();
                    // Parses only the first line into firstFields. A doubled quote inside a quoted
                    // field is skipped but kept doubled in the stored text.
                    while (i < data.Length)
                    {
                        // A quoted field runs to the next quote that is not doubled; i then moves
                        // past the closing quote and the one character after it.
                        if (data[i] == '"')
                        {
                            quotePos = data.IndexOf("\"", i + 1);
                            while (quotePos < data.Length && quotePos > -1)
                            {
                                if (quotePos == data.Length - 1 || data[quotePos + 1] != '"') break;
                                quotePos = data.IndexOf("\"", quotePos + 2);
                            }
                            firstFields.Add(data.Substring(i + 1, quotePos - i - 1));
                            i = quotePos + 2;
                            // When that character was CR, i also steps over LF and the first line
                            // is complete.
                            if (data[quotePos + 1] == '\r')
                            {
                                i++;
                                break;
                            }
                            continue;
                        }
                        else
                        {
                            // For an unquoted field, whichever comes first, the separator or CR,
                            // ends it; with "a,b\r\nc,d\r\n" this yields "a" and then "b", leaving
                            // i at 5, the start of "c".
                            quotePos = data.IndexOf(sep, i);
                            pos = data.IndexOf('\r', i);
                            if (pos < quotePos || quotePos == -1)
                            {
                                // Records end in CRLF here, as bare line feeds were turned into
                                // CRLF above.
                                firstFields.Add(data.Substring(i, pos - i));
                                i = pos + 2;
                                break;
                            }
                            else
                            {
                                firstFields.Add(data.Substring(i, quotePos - i));
                                i = quotePos + 1;
                            }
                        }
                    }
                    // The first line sets the column count for every later row; isDouble stays all
                    // false unless existing Double columns are matched below.
                    bool[] isDouble = new bool[firstFields.Count];
                    int cols = firstFields.Count;
                    object[] val = new object[cols];
                    // creates the columns depending on the property createColumns
                    if (createColumns)
                    {
                        // Filter and sort are cleared before the columns go, and rows, columns and
                        // styles are all rebuilt.
                        dt.DefaultView.RowFilter = "";
                        dt.DefaultView.Sort = "";
                        dt.Columns.Clear();
                        dt.Rows.Clear();
                        table.TableStyles[0].GridColumnStyles.Clear();
                        for (j = 0; j < cols; j++)
                        {
                            // Every created column holds text and gets a width of 75 scaled by
                            // scaleX; without a header the names are Column1, Column2 and so on.
                            if (!headerExist)
                            {
                                DataGridTextBoxColumn col = NewColumnStyle("Column" + (j + 1).ToString());
                                col.Width = (int)(75 * CRunner.scaleX);
                                table.TableStyles[0].GridColumnStyles.Add(col);
                                dt.Columns.Add("Column" + (j + 1).ToString(), Type.GetType("System.String"));
                            }
                            else
                            {
                                DataGridTextBoxColumn col = NewColumnStyle(firstFields[j].ToString());
                                col.Width = (int)(75 * CRunner.scaleX);
                                table.TableStyles[0].GridColumnStyles.Add(col);
                                dt.Columns.Add(firstFields[j].ToString(), Type.GetType("System.String"));
                            }
                        }
                        // Without a header the first line is data and becomes the first row.
                        if (!headerExist)
                        {
                            for (j = 0; j < cols; j++)
                            {
                                val[j] = firstFields[j].ToString();
                            }
                            dt.Rows.Add(val);
                        }
                    }
                    else
                    {
                        // check columns number and type
                        if (dt.Columns.Count != firstFields.Count)
                        {
                            // A mismatched column count is reported as an error; types are not
                            // compared with the file, but a non-numeric field in a Double column
                            // fails when Double.Parse reads it.
                            CRunner.ThrowError("Columns number and type do not match data file.", place.LineI);
                        }
                        for (j = 0; j < cols; j++)
                        {
                            if (dt.Columns[j].DataType == Type.GetType("System.Double"))
                            {
                                isDouble[j] = true;
                                if (!headerExist)
                                    val[j] = Double.Parse(firstFields[j].ToString(), CRunner.cul);
                            }
                            else
                            {
                                isDouble[j] = false;
                                if (!headerExist)
                                    val[j] = firstFields[j].ToString();
                            }
                        }
                        if (!headerExist) dt.Rows.Add(val);
                    }
                    // create lines
                    while (i < data.Length - 1)
                    {
                        // Each row reads cols-1 fields ending in the separator and then a last
                        // field ending in CR; the i++ after it steps over LF.
                        for (j = 0; j < cols - 1; j++)
                        {
                            if (isDouble[j])
                                val[j] = Double.Parse(ReadWord(ref data, ref i, sep), CRunner.cul);
                            else
                                val[j] = ReadWord(ref data, ref i, sep);
                        }
                        if (isDouble[j]) val[j] = Double.Parse(ReadWord(ref data, ref i, '\r'), CRunner.cul);
                        else val[j] = ReadWord(ref data, ref i, '\r');
                        // The loop ends when only the final LF is left, which the earlier
                        // normalisation guarantees is the last character.
                        i++;
                        dt.Rows.Add(val);
                    }
                }
            }
            finally
            {
                // Runs whether or not parsing succeeded, so the grid always gets the view back
                // even when an exception propagates.
                table.DataSource = dt.DefaultView;
            }
        }

        /// <summary>
        /// Reads one field at i that ends at sep and moves i past that terminator; quoted fields
        /// are unescaped, which changes data itself through the ref parameter.
        /// </summary>
        private string ReadWord(ref string data, ref int i, char sep)
        {
            int pos;
            string word;
            // A quoted field ends at the first quote not followed by another quote, and i skips
            // that quote and the terminator after it.
            if (data[i] == '\"')
            {
                pos = data.IndexOf("\"", i + 1);
                while (pos < data.Length && pos > -1)
                {
                    if (pos == data.Length - 1 || data[pos + 1] != '"') break;
                    // One quote of each doubled pair is removed from data, so positions after it
                    // shift left by one: "x""y", gives x"y.
                    data = data.Remove(pos + 1, 1);
                    pos = data.IndexOf("\"", pos + 1);
                }
                word = data.Substring(i + 1, pos - i - 1);
                i = pos + 2;
            }
            else
            {
                // An unquoted field runs to the next sep; when none is left, IndexOf returns -1
                // and Substring throws.
                pos = data.IndexOf(sep, i);
                word = data.Substring(i, pos - i);
                i = pos + 1;
            }
            return word;
        }

        /// <summary>
        /// The style's mapping name ties it to the data column of the same name, and the header
        /// shows that name; the width is left at the style default.
        /// </summary>
        private DataGridTextBoxColumn NewColumnStyle(string name)
        {
            DataGridTextBoxColumn col = new DataGridTextBoxColumn();
            col.MappingName = name;
            col.HeaderText = name;
            return col;
        }

        /// <summary>
        /// The handler is attached only when the script defines a sub named after the table with
        /// _selectionchanged appended.
        /// </summary>
        private void AddEvents(CEnhancedTable table)
        {
            if (CRunner.htSubs.ContainsKey(table.name + "_selectionchanged")) table.CurrentCellChanged += new EventHandler(SelectionChanged);
        }

        /// <summary>
        /// Starts the table's _selectionchanged sub with the column name, the row number as text,
        /// and the table name as its event variables.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            CEnhancedTable table = (CEnhancedTable)sender;
            Sub sub = CRunner.htSubs[table.name + "_selectionchanged"];
            // The column name comes from the style at the current grid column number, which relies
            // on styles and data columns sharing one order.
            CRunner.StartSub(sub.place, sub.createVarsForEvent(table.TableStyles[0].GridColumnStyles[table.CurrentCell.ColumnNumber].MappingName, table.CurrentCell.RowNumber.ToString(CRunner.cul), table.name), sub);
        }

        /// <summary>
        /// Attaches the handler for "selectionchanged" at run time without checking for a sub; any
        /// other event name is ignored.
        /// </summary>
        public override void AddRunTimeEvent(object sender, string name)
        {
            CEnhancedTable table = (CEnhancedTable)sender;
            switch (name)
            {
                case "selectionchanged": table.CurrentCellChanged += new EventHandler(SelectionChanged); break;
                default: break;
            }
        }

        /// <summary>
        /// Builds a table from a designer description string whose fields are read by
        /// CBuildDesigner.TableGetProperties, then adds it to its named parent.
        /// </summary>
        public override void ShortAdd(string s)
        {
            Single fontSize;
            int left, top, width, height;
            string text, name, parentName;
            Color color, foreColor;
            Boolean enabled, visible;
            CBuildDesigner.TableGetProperties(s, out parentName, out name, out left, out top, out width, out height, out text, out color, out foreColor, out enabled, out visible, out fontSize);
            // The name is lower-cased before registration, and the _selectionchanged lookup in
            // AddEvents uses this lowered name.
            name = name.ToLower(CRunner.cul);
            CEnhancedTable table = new CEnhancedTable(name);
            table.name = name;
            table.Left = left;
            table.Top = top;
            table.Width = width;
            table.Height = height;
            table.Text = text;
            table.propColor = color;
            table.ForeColor = foreColor;
            table.Enabled = enabled;
            table.Visible = visible;
            // Only the font size comes from the description; the family name and style are kept
            // from the control's current font.
            table.Font = new Font(table.Font.Name, fontSize, table.Font.Style);
            CRunner.htControls.Add(table.name, new WrapControl(table, this));
            // The parent must already be in htControls, since its wrapper is cast here without a
            // check.
            Control parent = (Control)((WrapControl)CRunner.htControls[parentName]).control;
            parent.Controls.Add(table);
            AddEvents(table);
        }

        /// <summary>
        /// Script form: parent, name, left, top, width and height, each followed by one skipped
        /// word; numbers are truncated to integers and are not scaled, unlike column widths.
        /// </summary>
        public MethodReturn addTable(Place place, ref Locals locals)
        {
            place.WordI++;
            string name, parentName;
            Word parent = CRunner.nextWord(false, ref place);
            // A parent given as an immediate word that already names a registered control,
            // compared in lower case, is taken literally; anything else is evaluated as a string
            // expression.
            if ((parent.KeyWord & CConstants.Immediate) == CConstants.Immediate && CRunner.htControls.Contains(parent.Value.ToLower(CRunner.cul)))
            {
                parentName = CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul);
            }
            else
            {
                RunReturn rt = CRunner.RunCode(place, true, true, ref locals);
                place = rt.place;
                parentName = rt.vString.ToLower(CRunner.cul);
            }
            place.WordI++;
            RunReturn r = CRunner.RunCode(place, true, true, ref locals);
            place = r.place;
            name = r.vString.ToLower(CRunner.cul);
            place.WordI++;

            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            int left = (int)r.vDouble; place.WordI++;

            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            int top = (int)r.vDouble; place.WordI++;

            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            int width = (int)r.vDouble; place.WordI++;

            r = CRunner.RunCode(place, false, true, ref locals);
            place = r.place;
            int height = (int)r.vDouble; place.WordI++;
            // Colours, font and text stay at the control's defaults, unlike ShortAdd, which sets
            // them from the description.
            CEnhancedTable table = new CEnhancedTable(name);
            table.name = name;
            table.Left = left;
            table.Top = top;
            table.Height = height;
            table.Width = width;
            table.Visible = true;
            // The parent is looked up before the new table is registered, so a missing or
            // non-control parent fails before htControls changes.
            Control parentControl = (Control)((WrapControl)CRunner.htControls[parentName]).control;
            CRunner.htControls.Add(name, new WrapControl(table, this));
            parentControl.Controls.Add(table);
            AddEvents(table);
            return new MethodReturn(place);
        }

    }
}
