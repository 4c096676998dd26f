/*
 * Handles editing in the take-off grid and opening editors on double-click, working on the
 * DataTable behind dgv_Calc's DataView. An edit in column 0 (specification) does one of three
 * things: it cleans up duct notation, fills a blank cell from the last chosen specification, or
 * registers a typed specification. When the typed name differs from the chosen one, it instead
 * splits the row under a new derived specification and can move the calculation across. Edits in
 * the other columns number the step through positionIndex and the step cell's Tag, and create or
 * fill the WaterModel kept in the "model" column. Both paths then flag btn_Frh red, keep at least
 * five rows below the edited one and rebuild allWaterList. thisselectedSpecificationsname is set
 * through SetSelectSpecific before an edit and cleared at the end of the handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using EnumCollection;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 通风排烟计算窗口 规格列名为0 步骤列名为1 计算正确列名为2
    /// </summary>
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        /// <summary>
        /// 单元格结束编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Calc_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The grid is bound to a DataView, so rows are read and inserted through tabl.Table
            // and the same view is bound again once the edit is done.
            var tabl = dgv_Calc.DataSource as DataView;
            // Column 0 is the specification column; every other column goes to the step and
            // calculation branch further down.
            if (e.ColumnIndex == 0)
            {
                //如果该纹理是风管类型 则自动把乘号替换为* 直径符号替换为D
                string[] m = { "风机", "空调器" };
                // Normalisation runs only for textures of type 风管 not named 风机 or 空调器; for example
                // "400x200" becomes "400*200" and "Φ300" becomes "D300".
                if (m.FirstOrDefault(predicate => predicate == selectedTexture.name) == null)
                {
                    if (selectedTexture.textureType == "风管")
                    {
                        if (dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                            dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Replace('x', '*').Replace('X', '*').Replace('×', '*').Replace('✖', '*').Replace("∅", "D").Replace("Φ", "D").Replace("φ", "D").Replace("ф", "D");
                    }
                }
                // templst holds every table row whose column 3 equals the selected texture name;
                // its count chooses between registering a specification (exactly one row) and
                // redirecting to another row (more than one).
                var templst = tabl.Table.AsEnumerable().Where(row => row[3].ToString() == selectedTexture.name).Select(row => row).ToList();
                //如果没有规格则自动回填最后选择的规格
                if(dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null||string.IsNullOrEmpty(dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Trim()))
                {
                    // When thisselectedSpecificationsname holds this fixed GUID string, a blank
                    // cell stays blank; otherwise the last chosen name is written back, even if
                    // that name is itself empty.
                    if(thisselectedSpecificationsname != "6517592B-130C-490C-8EA0-FC7F51FCA5C1")
                        dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = thisselectedSpecificationsname;
                }
                //如果value不为空并且不为默认规格
                else if (thisselectedSpecificationsname != "6517592B-130C-490C-8EA0-FC7F51FCA5C1")
                {
                    // With exactly one matching row, an empty selected name means the value was
                    // typed rather than picked, so it is registered as a specification.
                    if (templst.Count==1)
                    {
                        if (string.IsNullOrEmpty(thisselectedSpecificationsname))
                        {
                            // Nothing is registered when that row's 规格 is blank.
                            if (!string.IsNullOrEmpty(templst.FirstOrDefault()["规格"].ToString().Trim()))
                            {
                                // id is assigned where a new SpecificationsModel is created, and
                                // takes the existing ID when a 风机/空调器 specification is reused.
                                string id = string.Empty;
                                //名称为风机或空调器规格用
                                if (selectedTexture.name == "风机" || selectedTexture.name == "空调器")
                                {
                                    // For 风机 and 空调器, a specification of this texture with the
                                    // selected name is reused and gets "systemID,projectText"
                                    // appended to its remark after a "|". Otherwise a new one is
                                    // created whose remark is that first pair.
                                    var specific = specificationslist.FirstOrDefault(predicate => predicate.TextureID == selectedTexture.ID && predicate.name == templst.FirstOrDefault()["规格"].ToString());
                                    if (specific == null)
                                    {
                                        specific = new SpecificationsModel
                                        {
                                            ID = id = Guid.NewGuid().ToString(),
                                            TextureID = selectedTexture.ID,
                                            remark = string.Format("{0},{1}", (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text),
                                            name = templst.FirstOrDefault()["规格"].ToString()
                                        };
                                        // Each save is mirrored into specificationslist so that
                                        // later lookups in this window find the specification
                                        // without reloading.
                                        BllInstance.Specificationsbll.Save(specific);
                                        specificationslist.Add(specific);
                                    }
                                    else
                                    {
                                        id = specific.ID;
                                        specific.remark += "|" + string.Format("{0},{1}", (com_St_Ele.SelectedItem as SystemModel).ID, com_Enam_Ele.Text);
                                        BllInstance.Specificationsbll.Save(specific);
                                    }
                                }
                                else
                                {
                                    // Other textures always get a new SpecificationsModel with no
                                    // remark, named from the row's 规格 value.
                                    var specific = new SpecificationsModel
                                    {
                                        ID = id = Guid.NewGuid().ToString(),
                                        TextureID = selectedTexture.ID,
                                        name = templst.FirstOrDefault()["规格"].ToString()
                                    };
                                    BllInstance.Specificationsbll.Save(specific);
                                    specificationslist.Add(specific);
                                }

                                // The row's "model" cell receives a WaterModel tied to the project
                                // text, the system ID, the texture ID and the new specification
                                // id.
                                var water = new WaterModel(com_Enam_Ele.Text, (com_St_Ele.SelectedItem as SystemModel).ID, selectedTexture.ID, id);
                                templst.FirstOrDefault()["model"] = water;
                            }
                        }
                        else if (thisselectedSpecificationsname.Trim() != dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Trim())
                        {
                            // Reached when a specification was chosen and the cell now holds a
                            // different value: the row is split so that both the chosen and the
                            // typed specification appear.
                            var specific = specificationslist.FirstOrDefault(predicate => predicate.TextureID == selectedTexture.ID && predicate.name == thisselectedSpecificationsname);
                            // If the chosen name is not found for this texture, the handler
                            // returns here and skips the spare rows, the allWaterList rebuild and
                            // the clearing of the selected name.
                            if (specific== null) return;
                            var submitdata = tabl.Table;
                            // ascriptionID always points at the root specification. For example,
                            // editing A (no ascriptionID) makes B with ascriptionID = A.ID, and
                            // editing B then makes C also pointing at A.ID.
                            var newspecific = new SpecificationsModel
                            {
                                ID = Guid.NewGuid().ToString(),
                                ascriptionID = string.IsNullOrEmpty(specific.ascriptionID)?specific.ID:specific.ascriptionID,
                                name = submitdata.Rows[e.RowIndex][e.ColumnIndex].ToString(),
                                remark = "修改的规格",
                                TextureID = selectedTexture.ID
                            };
                            BllInstance.Specificationsbll.Save(newspecific);
                            specificationslist.Add(newspecific);
                            // The new row is inserted directly under the edited row. The edited
                            // row is reset to the chosen name, and the new row carries the typed
                            // name.
                            var newrow = submitdata.NewRow();
                            newrow["规格"] = newspecific.name;
                            // The new row gets a WaterModel from StaticHelper.CloneModel only when the
                            // edited row has none; otherwise its model is set only if the
                            // calculation is moved.
                            var model = submitdata.Rows[e.RowIndex]["model"] as WaterModel;
                            if (model == null)
                            {
                                model = new WaterModel
                                {
                                    ID = Guid.NewGuid().ToString(),
                                    TextureID = selectedTexture.ID,
                                    SpecificationsID = newspecific.ID
                                };
                                newrow["model"] = StaticHelper.CloneModel(model, OprationType.AutoMatic);
                            }
                            submitdata.Rows.InsertAt(newrow, e.RowIndex + 1);
                            submitdata.Rows[e.RowIndex][e.ColumnIndex] = thisselectedSpecificationsname;
                            submitdata.Rows[e.RowIndex + 1][e.ColumnIndex] = newspecific.name;
                            // Column 2 holds the calculation; moving it is offered only when it
                            // has text.
                            if (submitdata.Rows[e.RowIndex][2] != null&&!string.IsNullOrEmpty(submitdata.Rows[e.RowIndex][2].ToString()))
                            {
                                string calc = submitdata.Rows[e.RowIndex][2].ToString();
                                var box = NoticeBox.ShowBox("修改规格", string.Format("是否将规格'{0}'中的数据'{1}'迁移到规格'{2}'中?", thisselectedSpecificationsname, calc, newspecific.name), MessageBoxButtons.YesNo);
                                if (box == DialogResult.Yes)
                                {
                                    // On Yes, the step and the calculation move to the new row and
                                    // the source row's cells become DBNull. The source model keeps
                                    // its ID but loses calc and location.
                                    submitdata.Rows[e.RowIndex + 1][1] = submitdata.Rows[e.RowIndex][1];
                                    submitdata.Rows[e.RowIndex + 1][2] = calc;
                                    submitdata.Rows[e.RowIndex][1] = DBNull.Value;
                                    submitdata.Rows[e.RowIndex][2] = DBNull.Value;
                                    var fromWaterModel = submitdata.Rows[e.RowIndex]["model"] as WaterModel;
                                    // The step and calculation cells have already been moved when
                                    // this NullReferenceException is thrown for a row without a
                                    // WaterModel.
                                    if (fromWaterModel == null) throw new NullReferenceException("迁移源的watermodel为空！");
                                    // The moved row receives the StaticHelper.CloneModel result built
                                    // from the source model, with SpecificationsID pointed at the
                                    // new specification.
                                    var toReceiveMode = StaticHelper.CloneModel(fromWaterModel, OprationType.AutoMatic);
                                    fromWaterModel.calc = string.Empty;
                                    fromWaterModel.location = null;
                                    submitdata.Rows[e.RowIndex + 1]["model"] = toReceiveMode;
                                    toReceiveMode.SpecificationsID = newspecific.ID;
                                    // The step cell's Tag carries the step number, so moving it
                                    // keeps the number with the moved calculation.
                                    dgv_Calc.Rows[e.RowIndex + 1].Cells[1].Tag = dgv_Calc.Rows[e.RowIndex].Cells[1].Tag;
                                    dgv_Calc.Rows[e.RowIndex].Cells[1].Tag = null;
                                    dgv_Calc.Refresh();
                                    btn_Frh.BackColor = Color.Red;
                                }
                            }
                            //如果被选择中的单元格是当前行竖向单元格则自动跳转
                            if (dgv_Calc.SelectedCells != null && dgv_Calc.SelectedCells.Count == 1)
                            {
                                var selectrow = dgv_Calc.SelectedCells[0].RowIndex;
                                var selectcell = dgv_Calc.SelectedCells[0].ColumnIndex;
                                dgv_Calc.ClearSelection();
                                var cell = dgv_Calc.Rows[selectrow].Cells[selectcell];
                                if (cell.RowIndex == e.RowIndex)
                                    dgv_Calc.CurrentCell = dgv_Calc.Rows[e.RowIndex + 1].Cells[2];
                            }
                        }
                    }
                    //遍历集合 根据索引号改变集合数据 这个遍历集合为这次修改的规格的数据集合
                    else if (templst.Count > 1)
                    {
                        // With several matching rows, only the first row other than the edited one
                        // is selected, made current and removed from templst; the loop breaks
                        // after it.
                        foreach (var row in templst)
                        {
                            //根据索引号改变集合数据
                            var index = tabl.Table.Rows.IndexOf(row);
                            if (index == e.RowIndex)
                                continue;
                            // Any exception from selecting that row is reported through
                            // StaticHelper.DebugPrint with the handler name as prefix, and the loop still
                            // stops.
                            try
                            {
                                //取消之前选择的列和行的 要选择的列和行
                                dgv_Calc.ClearSelection();
                                dgv_Calc.Rows[tabl.Table.Rows.IndexOf(row)].Cells[0].Selected = true;
                                dgv_Calc.CurrentCell = dgv_Calc.Rows[tabl.Table.Rows.IndexOf(row)].Cells[0];
                                templst.Remove(row);
                            }
                            catch (Exception tx)
                            {
                                StaticHelper.DebugPrint("dgv_Calc_CellEndEdit:" + tx.Message);
                            }
                            break;
                        }
                        // The first remaining row gets the chosen name. For example, with matches
                        // at rows 2, 5 and 7 and row 5 edited, row 2 is removed and row 5 is
                        // written. If row 2 is edited, row 5 is removed and row 2 is written.
                        templst.FirstOrDefault()[e.ColumnIndex] = thisselectedSpecificationsname;
                    }
                }
            }
            else
            {
                //清空计算过程
                if (string.IsNullOrEmpty(thisselectedSpecificationscalc) && string.IsNullOrEmpty(dgv_Calc.Rows[e.RowIndex].Cells[2].Value.ToString().Trim()))
                {
                    // With no earlier calculation and a blank cell, the calculation is stored as
                    // DBNull and the handler returns, skipping the spare rows and the allWaterList
                    // rebuild.
                    dgv_Calc.Rows[e.RowIndex].Cells[2].Value = DBNull.Value;
                    return;
                }
                else if (!string.IsNullOrEmpty(thisselectedSpecificationscalc) && string.IsNullOrEmpty(dgv_Calc.Rows[e.RowIndex].Cells[2].Value.ToString().Trim()))
                {
                    // A calculation that existed and has now been blanked loses its step number,
                    // its step text and its model calc, and its entry leaves allWaterList, as the
                    // filter below no longer picks the row.
                    dgv_Calc.Rows[e.RowIndex].Cells[1].Tag = null;
                    dgv_Calc.Rows[e.RowIndex].Cells[1].Value = DBNull.Value;
                    var x = dgv_Calc.Rows[e.RowIndex].Cells["model"].Value as WaterModel;
                    if (x != null)
                        x.calc = null;
                    if (x != null && allWaterList != null)
                        allWaterList.RemoveAll(predicate => predicate.ID == x.ID);
                }
                else
                {
                    //第一次修改GridModel
                    if((string.IsNullOrEmpty(thisselectedSpecificationscalc)&&!string.IsNullOrEmpty(dgv_Calc.Rows[e.RowIndex].Cells[2].Value.ToString().Trim())) || dgv_Calc.Rows[e.RowIndex].Cells[1].Tag == null)
                    {
                        // The first calculation entry takes the next number by post-increment. For
                        // example, positionIndex 4 gives Tag 4, leaves positionIndex at 5 and
                        // writes "(4)", or "(4)text" when the step text has no '('.
                        if (dgv_Calc.Rows[e.RowIndex].Cells[1].Tag == null) dgv_Calc.Rows[e.RowIndex].Cells[1].Tag = positionIndex++;
                        if (dgv_Calc.Rows[e.RowIndex].Cells[1].Value == null)
                            dgv_Calc.Rows[e.RowIndex].Cells[1].Value = string.Format("({0})", dgv_Calc.Rows[e.RowIndex].Cells[1].Tag);
                        else if (dgv_Calc.Rows[e.RowIndex].Cells[1].Value.ToString().IndexOf('(') < 0) dgv_Calc.Rows[e.RowIndex].Cells[1].Value = string.Format("({0}){1}", dgv_Calc.Rows[e.RowIndex].Cells[1].Tag, dgv_Calc.Rows[e.RowIndex].Cells[1].Value == null ? string.Empty : dgv_Calc.Rows[e.RowIndex].Cells[1].Value.ToString().Trim());
                        // The row's WaterModel is created here if missing, from the project text,
                        // the selected system, the texture and the row's specification text.
                        var model = dgv_Calc.Rows[e.RowIndex].Cells["model"].Value as WaterModel;
                        if (model == null)
                        {
                            model = new WaterModel
                            {
                                ID = Guid.NewGuid().ToString(),
                                ProjectName = com_Enam_Ele.Text.Trim(),
                                SystemID = (com_St_Ele.SelectedItem as SystemModel).ID,
                                TextureID = selectedTexture.ID,
                                TextureName = selectedTexture.name,
                                SpecificationsName = dgv_Calc.Rows[e.RowIndex].Cells[0].Value == null ? string.Empty : dgv_Calc.Rows[e.RowIndex].Cells[0].Value.ToString()
                            };
                            dgv_Calc.Rows[e.RowIndex].Cells["model"].Value = model;
                            if (dgv_Calc.Rows[e.RowIndex].Cells[1].Tag == null) dgv_Calc.Rows[e.RowIndex].Cells[1].Tag = positionIndex++;
                        }
                        // An existing model only has its empty fields filled; calc is taken from
                        // 计算式 through StaticHelper.NormalizeExpression just when the model has none.
                        if (string.IsNullOrEmpty(model.SystemID)) model.SystemID = (com_St_Ele.SelectedItem as SystemModel).ID;
                        if (string.IsNullOrEmpty(model.ProjectName)) model.ProjectName = com_Enam_Ele.Text.Trim();
                        if (string.IsNullOrEmpty(model.TextureID)) model.TextureID = selectedTexture.ID;
                        if (string.IsNullOrEmpty(model.SpecificationsName)) model.SpecificationsName = dgv_Calc.Rows[e.RowIndex].Cells["规格"].Value == null || dgv_Calc.Rows[e.RowIndex].Cells["规格"].Value == DBNull.Value ? null : dgv_Calc.Rows[e.RowIndex].Cells["规格"].Value.ToString();
                        if (string.IsNullOrEmpty(model.calc)) model.calc = dgv_Calc.Rows[e.RowIndex].Cells["计算式"].Value == null || dgv_Calc.Rows[e.RowIndex].Cells["计算式"].Value == DBNull.Value ? null : StaticHelper.NormalizeExpression(dgv_Calc.Rows[e.RowIndex].Cells["计算式"].Value.ToString());
                        // positionindex follows the Tag, which holds a boxed int or null.
                        model.positionindex = (int?)dgv_Calc.Rows[e.RowIndex].Cells[1].Tag;
                    }
                    else
                    {
                        //第二次及以后修改GridModel
                        var model = dgv_Calc.Rows[e.RowIndex].Cells["model"].Value as WaterModel;
                        // On later edits, a missing model is created, but an existing model's calc
                        // is left as it is; only positionindex is refreshed from the Tag.
                        if (model == null)
                        {
                            model = new WaterModel
                            {
                                ID = Guid.NewGuid().ToString(),
                                ProjectName =com_Enam_Ele.Text.Trim(),
                                SystemID = (com_St_Ele.SelectedItem as SystemModel).ID,
                                TextureID = selectedTexture.ID,
                                TextureName = selectedTexture.name,
                                SpecificationsName = (dgv_Calc.Rows[e.RowIndex].Cells[0].Value == null ? string.Empty : dgv_Calc.Rows[e.RowIndex].Cells[0].Value.ToString())
                            };
                            if (string.IsNullOrEmpty(model.TextureID))
                            {
                                model.TextureID = selectedTexture.ID;
                                model.TextureName = selectedTexture.name;
                            }
                            if (string.IsNullOrEmpty(model.SystemID)) model.SystemID = (com_St_Ele.SelectedItem as SystemModel).ID;
                            dgv_Calc.Rows[e.RowIndex].Cells["model"].Value = model;
                            if (dgv_Calc.Rows[e.RowIndex].Cells[1].Tag == null) dgv_Calc.Rows[e.RowIndex].Cells[1].Tag = positionIndex++;
                        }
                        model.positionindex = (int?)dgv_Calc.Rows[e.RowIndex].Cells[1].Tag;
                    }
                }
                // Every non-specification edit that gets here passes column 2 through
                // StaticHelper.NormalizeExpression, including the branch where the calculation was blanked.
                if (dgv_Calc.Rows[e.RowIndex].Cells[2].Value != null)
                    dgv_Calc.Rows[e.RowIndex].Cells[2].Value = StaticHelper.NormalizeExpression(dgv_Calc.Rows[e.RowIndex].Cells[2].Value.ToString());
            }
            //如果被修改的单元格本身是与上次相同则不执行
            if (!(lastcellvalue == null && dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null))
                if (lastcellvalue == null || lastcellvalue.ToString() != dgv_Calc.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()) btn_Frh.BackColor = Color.Red;
            // len counts the rows below the edited one. For example, with RowCount 10 and row 7
            // edited, len is 2 and three blank rows are added, so at least five always follow.
            var len = dgv_Calc.RowCount - e.RowIndex - 1;
            if (len < 5)
            {
                for (int i = 0; i < 5 - len; i++)
                {
                    tabl.Table.Rows.Add(tabl.Table.NewRow());
                }
            }
            dgv_Calc.DataSource = tabl;
            // Filtering is done on a copy so that the grid's own view is not filtered.
            DataTable dataTable = tabl.Table.Copy();
            DataView dv = dataTable.DefaultView;
            // Only rows with both 步骤 and 计算式 non-empty are scanned.
            dv.RowFilter = "步骤<>'' and 计算式<>''";
            foreach (var item in dv)
            {
                var model = (item as System.Data.DataRowView).Row["model"] as WaterModel;
                if(model!=null)
                {
                    if(allWaterList==null)
                    allWaterList=new System.Collections.Generic.List<WaterModel>();
                    // allWaterList keeps one entry per model ID. The old entry is removed and is
                    // added back only while calc has text; a row whose calculation was blanked
                    // had its entry removed above.
                    var waterfind = allWaterList.FirstOrDefault(predicate=>predicate.ID==model.ID);
                    if(waterfind!=null)
                    allWaterList.Remove(waterfind);
                    if (!string.IsNullOrEmpty(model.calc))
                        allWaterList.Add(model);
                }
            }
            // The selected name is cleared so that the next edit does not reuse it;
            // SetSelectSpecific must run again before a specification edit.
            thisselectedSpecificationsname = string.Empty;
            btn_Frh.BackColor = Color.Red;
        }

        private void dgv_Calc_DoubleClick(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// dgv双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Calc_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The first selected cell sets selectRowIndex and selectCellIndex; a double-click with
            // nothing selected does nothing.
            DataGridView dgv = sender as DataGridView;
            if (dgv.SelectedCells.Count != 0)
            {
                selectRowIndex = dgv.SelectedCells[0].RowIndex;
                selectCellIndex = dgv.SelectedCells[0].ColumnIndex;
                if (selectCellIndex != -1 && selectRowIndex != -1)
                {
                    // When edit is set, Add_BlockToCenter(edit, true) runs before any editor is
                    // added.
                    if (edit != null)
                        Add_BlockToCenter(edit, true);
                    if (dgv.SelectedCells[0].ColumnIndex == 0)
                    {
                        // In the specification column, textures named in this comma list get
                        // AddPlenum and all others get AddTextBox; with no selectedTexture, no
                        // editor opens for column 0.
                        string plenumTextures = "微穿孔板消声器,静压箱,复合阻抗消声器,消声弯头";
                        var plenumTextureNames = plenumTextures.Split(',');
                        if (selectedTexture != null)
                        {
                            if (plenumTextureNames.Contains(selectedTexture.name) == false)
                            {
                                AddTextBox(dgv);
                            }
                            else
                            {
                                AddPlenum(dgv);
                            }
                        }
                    }
                    else
                    {
                        //添加文本框
                        AddTextBox(dgv);
                    }
                }
            }
        }
        /// <summary>
        /// 设置选择的规格
        /// </summary>
        /// <param name="name"></param>
        public void SetSelectSpecific(string name)
        {
            // The name is read and then cleared by dgv_Calc_CellEndEdit, so it applies to one edit
            // only.
            thisselectedSpecificationsname = name;
        }
    }
}
