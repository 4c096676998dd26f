/*
 * Backs a wiring-estimate form: it binds row models and distribution systems to the grid and
 * system combo box, parses cable specification text into cable-termination items, copies formulas
 * into grid rows and replays CAD picking commands from the keyboard. Cable parsing runs in steps:
 * GetScale finds the outer multiplier of a specification string, GetSpecific pulls out one
 * specification and any parenthesised inner multiplier, and AddSameCableHead turns that into a
 * text line and a CableHead. SetCADCommandkey records the last command, and ProcessCmdKey repeats
 * it when Space is pressed in the grid. SetValue and GetStartPoint can be called from other
 * threads; they queue work on the UI thread, where SetValueMethod fills the selected row.
 */
using CADLocation;
using EnumCollection;
using Jalrelio.Windows.Messaging;
using Microsoft.SqlServer.Server;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;
using NPOI.SS.Formula;
using NPOI.SS.Formula.PTG;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Services;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口 : Form,IMessageFilter
    {
        /// <summary>
        /// Creates the row's model on first use and stores it in the "model" cell, so later calls
        /// for the same row return the same instance; a cell whose value is not a WeakCurrentModel
        /// is treated as empty and replaced.
        /// </summary>
        public WeakCurrentModel CreateModel(int rowIndex)
        {
            WeakCurrentModel curModel = dgv_data.Rows[rowIndex].Cells["model"].Value as WeakCurrentModel;
            if (curModel ==null)
            {
                WeakCurrentModel currentmodel = new WeakCurrentModel();
                currentmodel.ID = GetEleBoxId();
                dgv_data.Rows[rowIndex].Cells["model"].Value = currentmodel;
                return currentmodel;
            }
            else
            {
                return curModel;
            }
        }
        /// <summary>
        /// Linear search over the combo items that selects the first one whose ID matches; with no
        /// match the selection is left as it was. Setting SelectedIndex raises the combo's
        /// SelectedIndexChanged handler when the index actually changes.
        /// </summary>
        public void ToLocationBySystemID(string systemid)
        {
            for (int i = 0; i < this.com_System.Items.Count; i++)
            {
                var item = this.com_System.Items[i];
                if ((item as SystemModel).ID == systemid)
                {
                    this.com_System.SelectedIndex = i;
                    return;
                }
            }
        }
        /// <summary>
        /// The stored key is what ProcessCmdKey replays when Space is pressed in the grid.
        /// </summary>
        private void SetCADCommandkey(enum_CADCommandKey enum_cadcommandkey)
        {
            this.lastCADCommandkey = enum_cadcommandkey;
        }
        /// <summary>
        /// 设置模型的状态栏
        /// </summary>
        /// <param name="msg">状态显示信息</param>
        /// <param name="color">状态栏显示颜色</param>
        private void SetStripStatus(string msg=null,Color? color=null)
        {
            // Calling with no arguments clears the text and resets the colour to black; the back
            // colour is always reset.
            this.toolStripStatusLabel1.Text = msg;
            this.toolStripStatusLabel1.ForeColor = color ?? Color.Black;
            this.toolStripStatusLabel1.BackColor = Control.DefaultBackColor;
        }
        /// <summary>
        /// 获取缩放系数
        /// </summary>
        /// <param name="reg">尺寸正则</param>
        /// <param name="value">带有（x*x）的字符串</param>
        /// <returns>缩放系数</returns>
        private int GetScale(Regex reg,Regex reg_checkScale, string value)
        {
            // The default of 1 is returned when the string has fewer than two reg matches or no
            // reg_checkScale match.
            int scale = 1;
            var m = reg.Matches(value);
            var m_scale = reg_checkScale.Matches(value);
            
            if(m.Count > 1&&m_scale.Count > 0)
            {
                //最后一个数据为左边数据、必为缩放系数，
                Match scalematch = m[0];
                string tempV = value;
                // A string that begins with the first match followed by "*" uses that number as
                // the scale: if reg matches "3" first in "3*(1.5+1)", the result is 3 and the
                // trailing search is skipped.
                if (tempV.IndexOf(scalematch.Value + "*") == 0 && scalematch.Value.IndexOf(".") == -1)
                {
                    scale =int.Parse(scalematch.Value);
                    return scale;
                }
                //去掉设备规格中的(8*12), x*80 2*(0.6+0.6)+5*8+3*60(2.0) GJ/WDZBYJY-5-1.5 3*(1.5+1) GJ/WDZN-DYJY-3(3*2.5+2*1.5) + 5*6 + 3*40(20) XLV-0.3KV-3*2.5+1.5/CJ
                Match match = m[m.Count - 1];
                Match scaleMatch = m_scale[m_scale.Count - 1];//(8*12)
                // The search for "*" plus the last match begins one character before that match,
                // so an occurrence that starts right at its "*" is found.
                int startIndex = match.Index - 1;
                while (value.Length >= startIndex)
                {
                    startIndex = value.IndexOf("*" + match.Value, startIndex);
                    if (startIndex <= -1)
                    {
                        break;
                    }
                    // True only when the "*N" occurrence ends the string, because the "*" plus N
                    // characters reach the last index: with value "A*B*10" and match "10",
                    // startIndex 3 plus length 2 equals 6 - 1.
                    if (startIndex + match.Length == value.Length - 1)
                    {
                        // The trailing "*N" counts only when another "*" appears earlier in the
                        // string; a string with a single multiplication keeps the scale at 1.
                        if (value.IndexOf("*") < match.Index - 1)
                        {
                            // An occurrence inside the last reg_checkScale match belongs to that
                            // bracketed size, so the search jumps past that match and carries on.
                            if (scaleMatch.Index < startIndex &&
                                scaleMatch.Index + scaleMatch.Length > startIndex)
                            {
                                startIndex = scaleMatch.Index + scaleMatch.Length - 1;
                                continue;
                            }
                            // Only a whole number is taken as a scale; a decimal such as "*2.5" is
                            // a cross-section and leaves the scale unchanged.
                            if(match.Value.IndexOf(".")==-1)
                            {
                                scale =int.Parse(match.Value);
                            }
                        }
                    }
                    // Advancing by one after every hit makes the next IndexOf find a later
                    // occurrence, so the loop ends when IndexOf returns -1.
                    startIndex++;
                }
            }
            return scale;
        }
        /// <summary>
        /// 从净字符解析出去除外加筋的电缆规格
        /// </summary>
        /// <param name="reg_Specifices">电缆规格表达式</param>
        /// <param name="reg_scale">乘数表达式</param>
        /// <param name="reg_check">检查乘数表达式</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="value">净元器件字符</param>
        /// <param name="innerscale">外筋系数</param>
        /// <returns></returns>
        private string GetSpecific(Regex[] reg_Specifices, Regex reg_scale, Regex reg_check,
            ref int startIndex, string value,ref int innerscale)
        {
            string result = "";
            // The regexes are tried in array order and the first non-empty match wins, so earlier
            // patterns have priority.
            foreach (var reg_Specifics in reg_Specifices)
            {
                //从给定索引开始匹配
                var m = reg_Specifics.Match(value, startIndex);
                string v = m.Value;
                if (!string.IsNullOrEmpty(v))
                {
                    //如果有值
                    int i = m.Index;//记录从此字符开始
                    string oldV = v;
                    // Moving startIndex past the match lets the caller's next call continue from
                    // here; when nothing matches, startIndex and the empty result are left
                    // unchanged.
                    startIndex =  i+  oldV.Length;//索引前面的缩放没必要再判断
                    var mat_scale = reg_scale.Match(v);
                    if (!string.IsNullOrEmpty(mat_scale.Value))
                    {
                        // The inner multiplier is taken only when the match has a "(" followed
                        // later by a ")".
                        int startInnerScale= v.IndexOf("(");
                        if (startInnerScale > -1)
                        {
                            int startBack = v.IndexOf(")");
                            if (startBack > startInnerScale)
                            {
                                // Removes the bracketed part and trims "*" and spaces: "3*(1.5+1)"
                                // becomes "3", which must match reg_check in full before it is
                                // used.
                                var realValue = v.Remove(startInnerScale, startBack - startInnerScale + 1).Trim("* ".ToCharArray());
                                if(reg_check.Match(realValue).Value == realValue)
                                {
                                    // With "3*(1.5+1)" this sets innerscale to 3 and returns
                                    // "1.5+1"; in every other case innerscale keeps the value
                                    // passed in.
                                    innerscale = int.Parse(realValue);
                                    string innerV = v.Substring(startInnerScale + 1, startBack - startInnerScale - 1);
                                    v = innerV.Trim("()".ToCharArray());
                                }
                            }
                        }
                    }
                    result = v;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 将同类型电缆的规格加入到电缆头字符结果中
        /// </summary>
        /// <param name="name">净元器件字符</param>
        /// <param name="type">元器件或设备类型</param>
        /// <param name="scale">缩放系数</param>
        /// <param name="reg_Specifics">电缆规格表达式</param>
        /// <param name="reg_num">根数表达式</param>
        /// <param name="reg_scale">乘数表达式</param>
        /// <param name="startIndex">开始索引</param>
        /// <param name="firstCount">规格1（0.3mm//3+1mm2）+*10</param>
        /// <param name="firstAera">规格1+（0.3mm//3+1mm2）+*10</param>
        /// <param name="secondCount">规格2（0.3mm+3+1mm2//）+*10</param>
        /// <param name="secondAera">规格2（0.3mm+3+1mm2）+*10//</param>
        /// <param name="results">结果集</param>
        private void AddSameCableHead(string name,string type, Regex[] reg_Specifics,
             Regex reg_num, Regex reg_scale, ref int startIndex, int scale,int innerscale,
            int firstCount, double firstAera, int secondCount, double secondAera, List<CableHead> results)
        {
            // reg_num is passed as GetSpecific's check pattern, so it also decides whether the
            // text left outside the brackets is an inner multiplier.
            string specificstr = GetSpecific(reg_Specifics, reg_scale, reg_num, ref startIndex, name, ref innerscale);
            if (!string.IsNullOrEmpty(specificstr))
            {
                //计算规格  
                PBFunc.OutSpeficif(reg_num, specificstr,out firstCount, out firstAera,out secondCount,out secondAera);
                int realCount = firstCount + secondCount;
                // The core count is the sum of both groups: with 3 cores of 2.5 and 2 of 1.5 the
                // text becomes type + "5芯 2.5mm2以内 3*2.5mm2+2*1.5mm2".
                string cabelModelContentString = type + realCount + "芯 ";
                // The "以内" bracket uses the larger area when both are positive, otherwise
                // whichever is positive; with both zero no bracket is added.
                if (firstAera > 0 && secondAera > 0)
                {
                    if (firstAera > secondAera)
                    {
                        cabelModelContentString += firstAera + "mm2以内 ";
                    }
                    else
                    {
                        cabelModelContentString += secondAera + "mm2以内 ";
                    }
                }
                else if (firstAera > 0)
                {
                    cabelModelContentString += firstAera + "mm2以内 ";
                }
                else if (secondAera > 0)
                {
                    cabelModelContentString += secondAera + "mm2以内 ";
                }
                if (firstCount > 0 && firstAera > 0)
                {
                    cabelModelContentString += firstCount + "*" + firstAera + "mm2";
                }
                if (secondCount > 0 && secondAera > 0)
                {
                    // When the first group is missing, this part still starts with "+".
                    cabelModelContentString += "+" + secondCount + "*" + secondAera + "mm2";
                }
                // Each parsed specification becomes one CableHead with a count of 1 and the outer
                // and inner multipliers found earlier.
                results.Add(new CableHead(cabelModelContentString, 1, scale,innerscale));
            }
        }
        /// <summary>
        /// 处理系统回路添加
        /// </summary>
        /// <param name="obj">数据</param>
        private void electricBasicAction(ElectricalBasicModel obj)
        {
            TreeNode node = null;
            // A node tagged "系统图分部" is the section itself; any other node is taken to be a child
            // of one, so its parent's children are updated.
            if ( (this.thisnode.Tag.ToString() == "系统图分部"))
            {
                node = thisnode;
            }
            else
            {
                node = this.thisnode.Parent;
            }
            foreach (TreeNode subNode in node.Nodes)
            {
                //20180404添加后续系统图内元素的材料
                if (subNode.Tag != null )
                {
                    var subNodeTag = subNode.Tag;
                    ElectricalBasicModel ebm = subNodeTag as ElectricalBasicModel;
                    // Copies layers 4 to 6 from obj into every tagged child and into pipeLayer
                    // slots 0 to 2, so layers needs at least 7 entries and pipeLayer at least 3.
                    // pipeLayer is rewritten with the same values for each child.
                    for (int i = 4; i < 7; i++)
                    {
                        ebm.layers[i] = obj.layers[i];
                        pipeLayer[i-4] = obj.layers[i];
                    }
                }

            }
        }
        /// <summary>
        /// 复制电气炕布局
        /// </summary>
        /// <param name="type">系统图或平面图</param>
        /// <param name="systemmodel">配电系统</param>
        private void CopyAction(string type, SystemModel systemmodel)
        {
            SystemModel[] smds = this.com_System.DataSource as SystemModel[];
            List<SystemModel> smddList = smds.ToList();
            // The existing entry is found by comparing each item's ID with the incoming model's
            // SYSTEMID.
            SystemModel thisSystemModel = smddList.FirstOrDefault(s => s.ID == systemmodel.SYSTEMID);
            string oldText = com_System.SelectedText;
            var oldIndex = com_System.SelectedIndex;
            if (thisSystemModel == null)
            {
                // The handler is detached while the data source is rebuilt, so rebinding does not
                // trigger a reload for each change of selection.
                com_System.SelectedIndexChanged -= com_System_SelectedIndexChanged;
                // Clearing DataSource first makes the combo rebind to the new array, which has the
                // new system appended at the end.
                com_System.DataSource = null;

                thisSystemModel = systemmodel;
                smddList.Add(thisSystemModel);
                com_System.DataSource = smddList.ToArray();
                com_System.DisplayMember = "name";
                com_System.ValueMember = "ID";
                this.com_System.SelectedText = oldText;
                com_System.SelectedIndexChanged += com_System_SelectedIndexChanged;
                // Other parts of the program hear about the new system only when it was not
                // already in the list.
                this.messenger.Send(new Message<object[]>(new object[2] { instancePath, thisSystemModel  }), "AddSystem");
            }
            // Calling the handler directly reloads the selected system even when the index does
            // not change; the saved index is then restored.
            com_System_SelectedIndexChanged(null, null);
            if (com_System.Items.Count > 0)
                com_System.SelectedIndex = oldIndex; 
            // Clearing the cached tables makes the next load read the data again instead of using
            // stale rows.
            tables.Clear();//清除数据等待重新载入
        }
        /// <summary>
        /// 引用材料表
        /// </summary>
        /// <param name="list"></param>
        private void ReplaceAction(List<List<object>> list)
        {
            var table  = dgv_data.DataSource as DataTable;
            foreach (var list_1 in list)
            {
                // Each entry needs at least four elements: [1] the texture ID, [2] the order ID
                // and [3] the formula; [0] is not read.
                string type = list_1[1].ToString();
                string setvalue = list_1[2].ToString();
                string cobj = list_1[3].ToString();
                foreach (DataRow cobj_1 in table.Rows)
                {
                    var c_2 = cobj_1["model"];
                    if (c_2 is ElectricalModel electricalmodel)
                    {
                        // Only the first row whose ElectricalModel matches both IDs is updated, in
                        // the grid's 计算式 column and in the model's ExtCalc. A later entry with the
                        // same IDs overwrites an earlier one.
                        if (electricalmodel.TextureID == type && electricalmodel.OrderID == setvalue)
                        {
                            cobj_1["计算式"] = cobj;
                            electricalmodel.ExtCalc = cobj;
                            break;
                        }

                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Space is handled only when the message is aimed at the grid's own window.
            if (msg.HWnd == dgv_data.Handle && keyData == Keys.Space)
            {
                switch (lastCADCommandkey)
                {
                    case enum_CADCommandKey.F1:
                    case enum_CADCommandKey.F2:
                    case enum_CADCommandKey.F3:
                    case enum_CADCommandKey.F4:
                        // F1 to F4 are sent again as the same key, so the last CAD command
                        // repeats.
                        SendKeys.Send("{" + lastCADCommandkey.ToString() + "}");
                        break;
                    case enum_CADCommandKey.READ_POWER_DISTRIBUTION_BOX:
                    case enum_CADCommandKey.READ_CIRCUIT:
                        // Read, endpoint and line commands click their button again and then send
                        // Esc.
                        btn_GetLoopName.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.CLICKSTARTPOINT:
                        btn_SetStartEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.CLICKENDPOINT:
                        btn_SetEndEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    case enum_CADCommandKey.CHOOSELINE:
                        btn_GetLineEnt.PerformClick();
                        SendKeys.Send("{Esc}");
                        break;
                    default:
                        break;
                }
            }
            // The key always goes on to the base handler, so Space is still handled normally after
            // the command is replayed.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shaped like the COM message-filter callback, it returns 0 for every incoming call.
        /// </summary>
        public int HandleInComingCall(int dwCallType, nint hTaskCaller, int dwTickCount, nint lpInterfaceInfo)
        {
            int result = default;
            return result;
        }

        /// <summary>
        /// Always returns 1 while a call is pending.
        /// </summary>
        public int MessagePending(nint hTaskCallee, int dwTickCount, int dwPendingType)
        {
            var result = 1;
            return result;
        }

        public int RetryRejectedCall(nint hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Under the COM message-filter convention, a value of 100 or more means retrying the
            // rejected call after that many milliseconds, so here it waits 1000 ms.
            return 1000;
        }
        public delegate void SetValueDelegate(object obj);
        /// <summary>
        /// BeginInvoke queues SetValueMethod on the form's UI thread and returns without waiting,
        /// so this can be called from a worker thread.
        /// </summary>
        public void SetValue(object obj)
        {
            SetValueDelegate setValueDelegate = new SetValueDelegate(SetValueMethod);
            object[] parameters = new object[1];
            // Wrapping obj in an object array makes BeginInvoke pass it as the delegate's single
            // argument.
            parameters[0] = obj;
            this.BeginInvoke(setValueDelegate, parameters);
        }


        public delegate void GetStartPointDelegate(object obj);
        //对外公开的方法，异步的接口。
        public void GetStartPoint(object obj)
        {
            GetStartPointDelegate getpointdelegate = new GetStartPointDelegate(GetStartPointMethod);
            object[] paras = new object[1];
            paras[0] = obj;
            // Queues GetStartPointMethod on the UI thread in the same way as SetValue and returns
            // at once.
            this.BeginInvoke(getpointdelegate, paras);
        }
        public void SetValueMethod(object obj)
        {
            // Anything other than a FinalResult is ignored. At least one grid cell must be
            // selected, because the result is written to the row of the first selected cell.
            if(obj is FinalResult result) 
            {
                SetDetectedResult.SetCalc(result, "ElectricalModel",
                    dgv_data.Rows[dgv_data.SelectedCells[0].RowIndex],
                    false, result.Docname);
                // After the write, the selection moves down one row so that the next result fills
                // the next row; on the last row the selection is only cleared.
                int rowIndex = dgv_data.SelectedCells[0].RowIndex;
                dgv_data.ClearSelection();
                if (rowIndex + 1 < dgv_data.Rows.Count)
                {
                    dgv_data.Rows[rowIndex + 1].Selected = true;
                }
            }
        }
    }
}
