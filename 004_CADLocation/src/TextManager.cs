/*
 * Runs the GetText command. It reads a request from the transfer channel: a colour, a flag and a
 * sort mode. It then prompts the user to select text-like entities through a filter built by GetTextFilter,
 * and recolours each picked entity inside one transaction. The entities' strings are gathered into
 * one shared list in the way the mode chooses: pick order, sorted joins, rows ordered by Y then X,
 * lone multiplication or diameter symbols paired with nearby numbers, or groups taken from the
 * selection set's text form. After the transaction commits, every item is normalised and the list
 * is written back to the same channel.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Transfer;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;


using Exception = System.Exception;
using db = Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;

namespace CADLocation

{
    /// <summary>
    /// 文字对象数据获取
    /// </summary>
    public class TextManager
    {
        /// <summary>
        /// 当前活动CAD数据库
        /// </summary>
        public Database db { get { return HostApplicationServices.WorkingDatabase; } }
        /// <summary>
        /// 当前活动CAD文档
        /// </summary>
        public Autodesk.AutoCAD.ApplicationServices.Document doc { get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; } }
        /// <summary>
        /// 当前活动CAD编辑状态
        /// </summary>
        public Autodesk.AutoCAD.EditorInput.Editor ed { get { return doc.Editor; } }
        /// <summary>
        /// 通过字符串数组生成过滤器的集合数组
        /// </summary>
        /// <param name="array">字符串数组</param>
        /// <returns></returns>
        private db.TypedValue[] GetTextFilter(params string[] array)
        {
            // Builds a nested DXF filter of the form OR( AND( TEXT or MTEXT, any text pattern ),
            // AND( ATTDEF or ATTRIB, any tag pattern ) ). The list starts with the outer OR, the
            // first AND and the already closed entity-type OR, so every later operator must close
            // in reverse order or the filter is rejected. For example GetTextFilter("*5*") admits TEXT and
            // MTEXT whose contents match *5*, and attributes whose tag matches *5*.
            List<db.TypedValue> list = new List<db.TypedValue>() {
                new db.TypedValue((int)DxfCode.Operator,"<OR"),
                new db.TypedValue((int)DxfCode.Operator,"<AND"),
                new db.TypedValue((int)DxfCode.Operator,"<OR"),
                new db.TypedValue((int)DxfCode.Start,"TEXT"),
                new db.TypedValue((int)DxfCode.Start,"MTEXT"),
                new db.TypedValue((int)DxfCode.Operator,"OR>"),
            };
            // With no patterns this block is skipped and only the entity-type test remains, so
            // GetTextFilter(new string[0]) selects every TEXT, MTEXT, ATTDEF and ATTRIB entity.
            if (array.Length > 0)
            {
                list.Add(new db.TypedValue((int)DxfCode.Operator, "<OR"));
                foreach (string _str in array)
                {
                    // Group 1 holds the string of TEXT and MTEXT; the patterns sit in one inner
                    // OR, so matching any single one is enough.
                    list.Add(new db.TypedValue((int)DxfCode.Text, _str));
                }
                list.Add(new db.TypedValue((int)DxfCode.Operator, "OR>"));
            }
            // Closes the text branch; the attribute branch below is its sibling under the outer
            // OR, so an entity needs to satisfy only one of the two branches.
            list.Add(new db.TypedValue((int)DxfCode.Operator, "AND>"));
            list.AddRange(new db.TypedValue[]{
                new db.TypedValue((int)DxfCode.Operator,"<AND"),
                new db.TypedValue((int)DxfCode.Operator,"<OR"),
                new db.TypedValue((int)DxfCode.Start,"ATTDEF"),
                new db.TypedValue((int)DxfCode.Start,"ATTRIB"),
                new db.TypedValue((int)DxfCode.Operator,"OR>"),
            });
            if (array.Length > 0)
            {
                list.Add(new db.TypedValue((int)DxfCode.Operator, "<OR"));
                foreach (string _str in array)
                {
                    // For ATTDEF and ATTRIB the same patterns are tested against group 2, the tag,
                    // not against the value the attribute shows.
                    list.Add(new db.TypedValue((int)DxfCode.AttributeTag, _str));
                }
                list.Add(new db.TypedValue((int)DxfCode.Operator, "OR>"));
            }
            list.Add(new db.TypedValue((int)DxfCode.Operator, "AND>"));
            // Closes the outermost OR; the opening and closing operators stay balanced whether or
            // not patterns were given.
            list.Add(new db.TypedValue((int)DxfCode.Operator, "OR>"));
            return list.ToArray();
        }

        /// <summary>
        /// CAD内获取文字
        /// </summary>
        [CommandMethod("GetText", CommandFlags.Interruptible)]
        public void GetText()
        {
            // The request and the answer use the same Transfer object: COMMAND_LINE is read here
            // and TEXT is written at the end, so an answer is always sent, even when no request
            // was found.
            Transfer.Transfer transfer = IPC.oy();
            object _obj = transfer.GetData(Transfer.Result.COMMAND_LINE);
            List<string> list = new List<string>();
            // A missing request skips all selection and recolouring and sends back an empty list.
            if (null != _obj)
            {
                // The request must be an object array; any other type leaves objArray null and the
                // command answers with an empty list.
                object[] objArray = _obj as object[];
                if (null != objArray && objArray.Length > 0)
                {
                    // Three elements are needed: an int array of red, green and blue or null, a
                    // boxed bool, and a boxed sort mode. A wrong type in element 1 or 2 throws an
                    // InvalidCastException before any prompt.
                    int[] _i = objArray[0] as int[];
                    bool _b1 = (bool)objArray[1];
                    EnumCollection.DBSortMode _mode = (EnumCollection.DBSortMode)objArray[2];
                    //分类显示颜色
                    Color _text_color = Color.FromRgb(128, 128, 128); ;
                    // Grey 128,128,128 is kept when no colour array is given; otherwise the first
                    // three ints are narrowed to bytes unchecked, so 300 becomes 44 and -1 becomes
                    // 255.
                    if (null != _i)
                    {
                        _text_color = Autodesk.AutoCAD.Colors.Color.FromRgb((byte)_i[0], (byte)_i[1], (byte)_i[2]);
                    }
                    PromptSelectionResult pdata = null;
                    // GetObject on an ObjectId opens through the top transaction, so every
                    // selection and recolouring below must run inside this one; the colour changes
                    // persist only through the commit at the end.
                    using (db.Transaction transaction = this.db.StartTransaction())
                    {

                        //修改下面switch框内的方法前，请确定明白引用变量的含义，否则直接修改可能会在出现意料之外的错误。
                        switch (_mode)
                        {
                            //按选择的文字顺序A、选择顺序
                            case EnumCollection.DBSortMode.ClickingOrder:
                                //执照过滤器，选择文字对象，生产List<string>
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));
                                // A cancelled or empty selection returns a status other than OK
                                // and leaves the list empty for this mode. Otherwise strings are
                                // added in the order GetObjectIds yields them, with no sorting.
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        // Objects are opened for write because their colour
                                        // changes. AttributeDefinition and AttributeReference
                                        // derive from DBText, so any attribute the filter admits
                                        // falls into the DBText branch.
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            list.Add(_text.TextString);
                                        }
                                        else if (obj is MText)
                                        {
                                            MText _text = obj as MText;
                                            _text.Color = _text_color;
                                            // MText.Text returns the contents without MText
                                            // formatting codes, while DBText supplies TextString.
                                            list.Add(_text.Text);
                                        }
                                    }
                                }
                                break;
                            //按选择的文字顺序B、char文本
                            case EnumCollection.DBSortMode.ClickingOrderWithorLines:
                                //执照过滤器，选择文字对象，生产List<string>
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    // DBSort wraps each entity so that the list can be reordered
                                    // with the DBSortMethod comparisons while keeping each
                                    // entity's text.
                                    List<DBSort> _l = new List<DBSort>();
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            _l.Add(new DBSort(_text));
                                        }
                                        else if (obj is MText)
                                        {
                                            MText _text = obj as MText;
                                            _text.Color = _text_color;
                                            _l.Add(new DBSort(_text));
                                        }
                                    }
                                    // Entries are reordered with SortCompare_y, and each trimmed
                                    // string becomes its own item, so the result holds one string
                                    // per entity.
                                    _l.Sort(DBSortMethod.SortCompare_y);
                                    foreach (DBSort _s in _l)
                                    {
                                        list.Add(_s.Text.Trim());
                                    }
                                }
                                break;
                            case EnumCollection.DBSortMode.ClickingOrderWithChar:
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    List<DBSort> _l = new List<DBSort>();
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            _l.Add(new DBSort(_text));
                                        }
                                        else if (obj is MText)
                                        {
                                            MText _text = obj as MText;
                                            _text.Color = _text_color;
                                            _l.Add(new DBSort(_text));
                                        }
                                    }
                                    // Same ordering as the previous mode, but the trimmed strings
                                    // are joined with no separator into one item: entries "12" and
                                    // " 34 " give "1234".
                                    _l.Sort(DBSortMethod.SortCompare_y);
                                    string _text_r = "";
                                    foreach (DBSort _s in _l)
                                    {
                                        _text_r += _s.Text.Trim();
                                    }

                                    // One item is added even when every selected entity yields an
                                    // empty string.
                                    list.Add(_text_r);
                                }
                                break;
                            //按字符顺序
                            case EnumCollection.DBSortMode.CharOrder:
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    // Strings are joined in GetObjectIds order with no sort and no
                                    // per-entity trim, so inner spaces survive; only the final
                                    // normalisation trims the ends of the joined string.
                                    string _text_r = "";
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            _text_r += _text.TextString;

                                        }
                                        else if (obj is MText)
                                        {
                                            MText _text = obj as MText;
                                            _text.Color = _text_color;
                                            _text_r += _text.Text;
                                        }
                                    }
                                    list.Add(_text_r);
                                }
                                break;
                            case EnumCollection.DBSortMode.xclickOrder:
                                //执照过滤器，选择文字对象，生产List<string>
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    // Each DBSortModel collects the entities of one row and stores
                                    // the Y of the entity that opened it.
                                    List<DBSortModel> _l = new List<DBSortModel>();
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            // An entity joins the first row whose stored Y differs
                                            // from its own by less than half of
                                            // DefineAttribute.dfattr.Scale. With Scale 100, a text
                                            // at Y 1040 joins a row at Y 1000 (40/100 = 0.4),
                                            // while Y 1060 (0.6) opens a new row. A row's Y is
                                            // never updated, so distance is always measured from
                                            // its first member.
                                            var xmodel = _l.FirstOrDefault(e => Math.Abs(e.Pt_y - _text.Position.Y) / DefineAttribute.dfattr.Scale < 0.5);
                                            if (null == xmodel)
                                            {
                                                Point3d pmodel = _text.Position;
                                                // No row was close enough, so a new row is opened at
                                                // this text's insertion-point Y.
                                                xmodel = new DBSortModel(pmodel.Y);
                                                _l.Add(xmodel);

                                            }
                                            xmodel.list.Add(new DBSort(_text));
                                        }
                                        else if (obj is MText)
                                        {
                                            MText text = obj as MText;
                                            text.Color = _text_color;
                                            // MText is placed by Location rather than Position,
                                            // under the same tolerance test.
                                            var xmodel = _l.FirstOrDefault(e => Math.Abs(e.Pt_y - text.Location.Y) / DefineAttribute.dfattr.Scale < 0.5);
                                            if (null == xmodel)
                                            {
                                                Point3d pmodel = text.Location;
                                                xmodel = new DBSortModel(pmodel.Y);
                                                _l.Add(xmodel);
                                            }
                                            xmodel.list.Add(new DBSort(text));
                                        }

                                    }
                                    // Rows are ordered with SortCompare_y and the entities within
                                    // each row with SortCompare_x, giving one output string per
                                    // row.
                                    _l.Sort(DBSortMethod.SortCompare_y);
                                    foreach (DBSortModel _m in _l)
                                    {
                                        _m.list.Sort(DBSortMethod.SortCompare_x);
                                        string _text_r = "";
                                        foreach (DBSort _s in _m.list)
                                        {
                                            // Members of a row are joined with single spaces and
                                            // the final trim removes the trailing one, so texts
                                            // "A" and "B" give "A B".
                                            _text_r += _s.Text + " ";
                                        }
                                        list.Add(_text_r.Trim());
                                    }
                                }
                                break;
                            case EnumCollection.DBSortMode.ClickingOrder_BSWG:
                                //依次点击文字
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[] { "*0*", "*1*", "*2*", "*3*", "*4*", "*5*", "*6*", "*7*", "*8*", "*9*", "*`**", "*X*", "*×*", "*x*", "*D*", "*d*", "*`φ*", "*`%`%`C*" })));
                                // r1 recognises a complete dimension within one string, such as
                                // "200*300", "200 x 300" or "D150", ignoring case. r2 only needs a
                                // run of two to five digits anywhere, so "8" fails while "1200"
                                // passes.
                                Regex r1 = new Regex("(\\d+\\s*(\\*|X|x|×)\\s*\\d+)|((D|φ|∅)\\s*\\d+)", RegexOptions.IgnoreCase);
                                Regex r2 = new Regex("[0-9]{2,5}");
                                // Each TempText copies the text, rotation, height and bounding-box
                                // corners as plain values for the pairing logic below.
                                List<TempText> tempTexts = new List<TempText>();
                                if (pdata.Status == PromptStatus.OK)
                                {
                                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId _id in pdata.Value.GetObjectIds())
                                    {
                                        var obj = _id.GetObject(OpenMode.ForWrite);
                                        if (obj is DBText)
                                        {
                                            DBText _text = obj as DBText;
                                            _text.Color = _text_color;
                                            tempTexts.Add(new TempText(_text.TextString, _text.Rotation, _text.Height, _text.Bounds.Value.MaxPoint.ToArray(), _text.Bounds.Value.MinPoint.ToArray()));
                                        }
                                        else if (obj is MText)
                                        {
                                            MText _text = obj as MText;
                                            _text.Color = _text_color;
                                            tempTexts.Add(new TempText(_text.Text, _text.Rotation, _text.Height, _text.Bounds.Value.MaxPoint.ToArray(), _text.Bounds.Value.MinPoint.ToArray()));
                                        }
                                    }
                                }
                                // tempTexts is consumed while it is read: every handled item is
                                // removed and the index stepped back, so the element that slides
                                // into its slot is still examined.
                                for (int i = 0; i < tempTexts.Count; i++)
                                {
                                    if (r1.IsMatch(tempTexts[i].Text))
                                    {//如果符合标准
                                        list.Add(tempTexts[i].Text);
                                        // RemoveAt(i--) drops item i and lowers i, so the loop's
                                        // i++ returns to the same index: with items [A, B] and A
                                        // matching, B is examined next at index 0.
                                        tempTexts.RemoveAt(i--);
                                        continue;
                                    }
                                    // A text that is only a multiplication sign is treated as the
                                    // middle of a split dimension and needs a number on each side.
                                    if (tempTexts[i].Text == "X" || tempTexts[i].Text == "x" || tempTexts[i].Text == "×" || tempTexts[i].Text == "*")
                                    {//如果不符合标准
                                        TempText _current = tempTexts[i];
                                        tempTexts.Remove(_current);
                                        i--;
                                        // Candidates must share the symbol's rotation within 0.01
                                        // radians, so neighbours written at another angle are
                                        // never joined to it.
                                        List<TempText> _temp = tempTexts.Where(e => e.Rotation - _current.Rotation > -0.01 && e.Rotation - _current.Rotation < 0.01).ToList();
                                        if (null != _temp && _temp.Count > 0)
                                        {
                                            //判断符号位于两个文字之间
                                            double[] pt_center = new double[] { (_current.MaxPt[0] + _current.MinPt[0]) / 2, (_current.MaxPt[1] + _current.MinPt[1]) / 2 };
                                            int n = 0;
                                            TempText _left = null;
                                            double _left_mimnum = 1e8;
                                            TempText _right = null;
                                            double _right_mimnum = 1e8;
                                            // The post-increment runs the loop for n = 1, 2, 3 and
                                            // 4, moving the probe points outward by one text
                                            // height per step along the text direction. With
                                            // height 2.5 and rotation 0 the probes lie 2.5, 5, 7.5
                                            // and 10 units left and right of the symbol's centre.
                                            while (n++ <= 3)
                                            {
                                                double _height = _current.Height * n * Math.Sin(_current.Rotation), _width = _current.Height * n * Math.Cos(_current.Rotation);
                                                double[] _left_pt = new double[] { pt_center[0] - _width, pt_center[1] - _height };
                                                double[] _right_pt = new double[] { pt_center[0] + _width, pt_center[1] + _height };
                                                for (int j = 0; j < _temp.Count; j++)
                                                {
                                                    // Among candidates whose Inner test accepts the left
                                                    // probe and that contain a number, the one with the
                                                    // smallest DistanceToCenter wins. The minimum lives
                                                    // outside the step loop, so a farther candidate
                                                    // found at a later step cannot replace a nearer one.
                                                    if (_temp[j].Inner(_left_pt))
                                                    {
                                                        if (r2.IsMatch(_temp[j].Text))
                                                        {
                                                            double _mimnum = _temp[j].DistanceToCenter(pt_center);
                                                            if (_mimnum < _left_mimnum)
                                                            {
                                                                _left_mimnum = _mimnum;
                                                                _left = _temp[j];
                                                            }
                                                        }

                                                    }
                                                }
                                                if (_left != null)
                                                {
                                                    // The left match leaves the candidate list before
                                                    // the right search, so the same text cannot stand on
                                                    // both sides.
                                                    _temp.Remove(_left);
                                                    for (int j = 0; j < _temp.Count; j++)
                                                    {
                                                        if (_temp[j].Inner(_right_pt))
                                                        {
                                                            if (r2.IsMatch(_temp[j].Text))
                                                            {
                                                                double _mimnum = _temp[j].DistanceToCenter(pt_center);
                                                                if (_mimnum < _right_mimnum)
                                                                {
                                                                    _right_mimnum = _mimnum;
                                                                    _right = _temp[j];
                                                                }
                                                            }

                                                        }
                                                    }
                                                    // The joined string is added only when both sides
                                                    // are found, e.g. "200", "x", "300" gives "200x300".
                                                    // Otherwise the search widens to the next step,
                                                    // keeping the left match found so far.
                                                    if (_right != null)
                                                    {
                                                        _temp.Remove(_right);
                                                        list.Add(string.Format("{0}{1}{2}", _left.Text, _current.Text, _right.Text));
                                                        break;
                                                    }
                                                }

                                            }

                                            // Reached only when candidates existed; the symbol is
                                            // finished whether or not a pair was found, because it
                                            // is already removed from tempTexts.
                                            continue;
                                        }
                                        continue;
                                    }
                                    // A lone D or φ is a diameter prefix that needs one number,
                                    // searched only to its right with the same rotation rule and
                                    // probe steps.
                                    if (tempTexts[i].Text == "D" || tempTexts[i].Text == "φ")
                                    {
                                        TempText _current = tempTexts[i];
                                        tempTexts.Remove(_current);
                                        i--;
                                        List<TempText> _temp = tempTexts.Where(e => e.Rotation - _current.Rotation > -0.01 && e.Rotation - _current.Rotation < 0.01).ToList();
                                        if (null != _temp)
                                        {
                                            //判断符号位于两个文字之间
                                            double[] pt_center = new double[] { (_current.MaxPt[0] + _current.MinPt[0]) / 2, (_current.MaxPt[1] + _current.MinPt[1]) / 2 };
                                            int n = 0;
                                            double minnum = 1e7;
                                            TempText minTempText = null;
                                            // Probing stops at the first step that finds a number,
                                            // so "D" with "150" two heights to its right gives
                                            // "D150".
                                            while (n++ <= 3)
                                            {
                                                double _height = _current.Height * n * Math.Sin(_current.Rotation), _width = _current.Height * n * Math.Cos(_current.Rotation);
                                                double[] _right_pt = new double[] { pt_center[0] + _width, pt_center[1] + _height };
                                                for (int j = 0; j < _temp.Count; j++)
                                                {
                                                    if (_temp[j].Inner(_right_pt))
                                                    {
                                                        if (r2.IsMatch(_temp[j].Text))
                                                        {
                                                            double _mimnum = _temp[j].DistanceToCenter(pt_center);
                                                            if (_mimnum < minnum)
                                                            {
                                                                minnum = _mimnum;
                                                                minTempText = _temp[j];
                                                            }
                                                        }

                                                    }
                                                }
                                                if (minTempText != null)
                                                {
                                                    _temp.Remove(minTempText);
                                                    list.Add(string.Format("{0}{1}", _current.Text, minTempText.Text));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // The collected strings are replaced by the list that
                                // DBSortMethod.func_SortText returns, which fixes their final
                                // order for this mode.
                                list = DBSortMethod.func_SortText(list);


                                break;
                                //按几何排序，A、
                            case EnumCollection.DBSortMode.GeometricDict:
                                break;
                            //按文字数量倒数排序
                            case EnumCollection.DBSortMode.CountDescending:
                                break;
                            case EnumCollection.DBSortMode.ClickingOrderWithAttr:
                                // dict groups entities under a key made of a label from the
                                // selection's text form plus a running counter. Consecutive
                                // objects with the same label share a group, while a label that
                                // reappears later starts a new one.
                                Dictionary<string, List<Entity>> dict = new Dictionary<string, List<Entity>>();
                                StringBuilder _sb1 = new StringBuilder();
                                pdata = ed.GetSelection(new SelectionFilter(GetTextFilter(new string[0])));

                                if (pdata.Status == PromptStatus.OK)
                                {
                                    ObjectId[] _ids = pdata.Value.GetObjectIds();
                                    // The selection set's string form is cut at every "((" and
                                    // stripped of parentheses; the second comma-separated field of
                                    // each segment serves as its label. The text before the first
                                    // "((" forms segment 0, so segment i belongs to object id i -
                                    // 1.
                                    string[] _s = pdata.Value.ToString().Replace("((", "|").Replace("(", "").Replace(")", "").Split('|');
                                    int n = 0;
                                    for (int i = 0; i < _s.Length; i++)
                                    {
                                        // Blank segments are skipped. The preceding segment's
                                        // label is compared with this one, and an empty preceding
                                        // segment yields an empty label, which forces a new group.
                                        if (!_s[i].Trim().Equals(""))
                                        {
                                            string _str = (!_s[i - 1].Trim().Equals("")) ? _s[i - 1].Split(',')[1] : "";
                                            string _str2 = _s[i].Split(',')[1];
                                            var _dbobj = transaction.GetObject(_ids[i - 1], OpenMode.ForWrite);
                                            if (null != _dbobj)
                                            {
                                                if (_dbobj is AttributeDefinition)
                                                {
                                                    AttributeDefinition _text = _dbobj as AttributeDefinition;
                                                    _text.Color = _text_color;
                                                    // A changed label increments n and opens a new key;
                                                    // an unchanged label appends to the current key.
                                                    // With labels Window, Window, Crossing the keys
                                                    // become "Window 1" holding two entities and
                                                    // "Crossing 2" holding one.
                                                    if (!_str.Equals(_str2))
                                                    {
                                                        #region 判断文字统一
                                                        n++;
                                                        List<Entity> list1 = new List<Entity>();
                                                        list1.Add(_text);
                                                        dict.Add(_str2 + " " + n, list1);
                                                        #endregion
                                                    }
                                                    else
                                                        dict[_str2 + " " + n].Add(_text);
                                                }
                                                else if (_dbobj is DBText)
                                                {
                                                    DBText _text = _dbobj as DBText;
                                                    _text.Color = _text_color;
                                                    if (!_str.Equals(_str2))
                                                    {
                                                        n++;
                                                        List<Entity> list1 = new List<Entity>();
                                                        list1.Add(_text);
                                                        dict.Add(_str2 + " " + n, list1);
                                                    }
                                                    else
                                                        dict[_str2 + " " + n].Add(_text);
                                                }
                                                else if (_dbobj is MText)
                                                {
                                                    MText _text = _dbobj as MText;
                                                    _text.Color = _text_color;
                                                    if (!_str.Equals(_str2))
                                                    {
                                                        n++;
                                                        List<Entity> list1 = new List<Entity>();
                                                        list1.Add(_text);
                                                        dict.Add(_str2 + " " + n, list1);
                                                    }
                                                    else
                                                        dict[_str2 + " " + n].Add(_text);
                                                }

                                            }
                                        }
                                    }
                                    foreach (string _kstr in dict.Keys)
                                    {
                                        // Only groups whose key mentions Window or Crossing are
                                        // reordered; other groups keep the order in which their
                                        // entities were added.
                                        if (_kstr.Contains("Window") || _kstr.Contains("Crossing"))
                                        {
                                            List<Entity> l1 = dict[_kstr];
                                            if (l1.Count > 1)
                                            {
                                                // This exchange sort puts higher insertion points
                                                // first: whenever a later entity has a greater Y the
                                                // two swap, so Y values 10, 30, 20 become 30, 20,
                                                // 10.
                                                for (int i = 0; i < l1.Count - 1; i++)
                                                {
                                                    for (int j = i + 1; j < l1.Count; j++)
                                                    {

                                                        // AttributeDefinition derives from DBText, so its
                                                        // Position is read through DBText; MText uses
                                                        // Location, and any other type counts as 0.
                                                        double d1 = l1[j] is AttributeDefinition ? (l1[j] as AttributeDefinition).Position.Y :
                                                            l1[j] is DBText ? (l1[j] as DBText).Position.Y :
                                                            l1[j] is MText ? (l1[j] as MText).Location.Y : 0;
                                                        double d2 = l1[i] is AttributeDefinition ? (l1[i] as AttributeDefinition).Position.Y :
                                                            l1[i] is DBText ? (l1[i] as DBText).Position.Y :
                                                            l1[i] is MText ? (l1[i] as MText).Location.Y : 0;
                                                        if (d1 > d2)
                                                        {
                                                            var _v = l1[i];
                                                            l1[i] = l1[j];
                                                            l1[j] = _v;
                                                        }
                                                    }

                                                }
                                                // The second pass orders each row left to right. Two
                                                // entities share a row when their Y values differ by
                                                // less than half the later entity's extents height,
                                                // and then the smaller X moves forward. With a later
                                                // text 4 units tall, Y 100 and Y 101.5 share a row,
                                                // so X 50 ends up before X 80.
                                                for (int i = 0; i < l1.Count - 1; i++)
                                                {
                                                    for (int j = i + 1; j < l1.Count; j++)
                                                    {
                                                        double d1 = l1[j] is AttributeDefinition ? (l1[j] as AttributeDefinition).Position.Y :
                                                            l1[j] is DBText ? (l1[j] as DBText).Position.Y :
                                                            l1[j] is MText ? (l1[j] as MText).Location.Y : 0;
                                                        double dd1 = l1[j] is AttributeDefinition ? (l1[j] as AttributeDefinition).Position.X :
                                                            l1[j] is DBText ? (l1[j] as DBText).Position.X :
                                                            l1[j] is MText ? (l1[j] as MText).Location.X : 0;
                                                        double d2 = l1[i] is AttributeDefinition ? (l1[i] as AttributeDefinition).Position.Y :
                                                            l1[i] is DBText ? (l1[i] as DBText).Position.Y :
                                                            l1[i] is MText ? (l1[i] as MText).Location.Y : 0,
                                                            dd2 = l1[i] is AttributeDefinition ? (l1[i] as AttributeDefinition).Position.X :
                                                            l1[i] is DBText ? (l1[i] as DBText).Position.X :
                                                            l1[i] is MText ? (l1[i] as MText).Location.X : 0;
                                                        if (Math.Abs(d2 - d1) < (l1[j].GeometricExtents.MaxPoint.Y - l1[j].GeometricExtents.MinPoint.Y) / 2 && dd2 > dd1)
                                                        {
                                                            var _v = l1[i];
                                                            l1[i] = l1[j];
                                                            l1[j] = _v;
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    // Every group, sorted or not, is appended in dictionary
                                    // enumeration order to one builder with no separator,
                                    // producing a single string.
                                    foreach (string _key in dict.Keys)
                                    {
                                        List<Entity> _elist = dict[_key];

                                        for (int i = 0; i < _elist.Count; i++)
                                        {
                                            string _stext = "";
                                            if (_elist[i] is AttributeDefinition)
                                            {
                                                // For an attribute definition the tag is read, not
                                                // its default value or prompt.
                                                _stext = (_elist[i] as AttributeDefinition).Tag;
                                            }
                                            else if (_elist[i] is DBText)
                                            {
                                                _stext = (_elist[i] as DBText).TextString;
                                            }
                                            else if (_elist[i] is MText)
                                            {
                                                _stext = (_elist[i] as MText).Text;
                                            }
                                            if (!string.IsNullOrEmpty(_stext))
                                            {
                                                _sb1.Append(_stext);
                                            }
                                        }
                                    }
                                }
                                // One item is added even when the selection was cancelled, in
                                // which case it is an empty string.
                                list.Add(_sb1.ToString().Trim());
                                break;

                        }

                        // Committing keeps the colour changes; it also runs when nothing was
                        // selected, when no object has been modified.
                        transaction.Commit();
                    }
                }
            }

            // Results from every mode pass through the same normalisation: tabs, line feeds and
            // spaces are trimmed from both ends, %%C becomes φ and %%% becomes %, so "%%C20 "
            // turns into "φ20". Replace is case-sensitive, so a lowercase %%c stays as it is.
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = list[i].Trim('\t', '\n', ' ').Replace("%%C", "φ").Replace("%%%", "%");
            }
            // The list is written back under Result.TEXT as the answer to the request read at the
            // start; it may be empty.
            transfer.SetData(Transfer.Result.TEXT, list);
        }
    }
}
