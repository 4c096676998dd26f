/*
 * Turns the pipes, sprinkler-head groups and fittings held in results into quantity records and
 * writes them to the database, and switches the CAD text-marker layer on or off. The save handler
 * walks results twice. The first pass validates and stops at the first item missing a material or
 * specification, naming the operation it belongs to. The second pass fills local insert lists, and
 * specifications not already in allspecificationlist are created and appended to it, so later
 * items in the same pass reuse them. Only after every solution is processed are specifications,
 * projects and water records written, followed by SaveDictionary and an "AddSystem" message.
 */
namespace ALRELIN._0._1
{
    using AutoCAD;
    using Calculator;
    using CADLocation;
    using Jalrelio.Windows.Messaging;
    using MouseKeyboardActivityMonitor.WinApi;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class 水管识别 : Form, IMessageFilter
    {
        /// <summary>
        /// When results is null the handler does nothing and shows no notice. Otherwise nothing is
        /// written until every item passes validation, so an early return leaves the database
        /// untouched.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (this.results != null)
            {
                // The validation pass runs over solutions, layers and operations. Any failure
                // returns at once, so the user fixes missing data one message at a time.
                foreach (var Solution in this.results)
                {
                    foreach (var Layer in Solution.Layers)
                    {
                        // Layers without operations are skipped here and again in the build pass.
                        if (Layer.windicators != null)
                        {
                            foreach (var msucc in Layer.windicators)
                            {
                                if (msucc.Lines != null)
                                {
                                    // Each Lines entry is keyed by pipe diameter, which the
                                    // message reports. Lines in all three mark groups must carry a
                                    // TextureID because it becomes the record's material.
                                    foreach (var item in msucc.Lines)
                                    {
                                        foreach (var line in item.Value.Lines_NullMark)
                                        {
                                            if (string.IsNullOrEmpty(line.TextureID))
                                            {
                                                var message = string.Format("操作名：{0}\n管径：{1}\n存在管道未设置材质名的项", msucc.Name, item.Key);
                                                // The notice shows the problem, and the return ends
                                                // the handler before any list is built.
                                                NoticeBox.ShowBox(message, null);
                                                return;
                                            }
                                        }
                                        foreach (var line in item.Value.Lines_DiffMark)
                                        {
                                            if (string.IsNullOrEmpty(line.TextureID))
                                            {
                                                var message = string.Format("操作名：{0}\n管径：{1}\n存在管道未设置材质名的项", msucc.Name, item.Key);
                                                NoticeBox.ShowBox(message, null);
                                                return;
                                            }
                                        }
                                        foreach (var line in item.Value.Lines_SameMark)
                                        {
                                            if (string.IsNullOrEmpty(line.TextureID))
                                            {
                                                var message = string.Format("操作名：{0}\n管径：{1}\n存在管道未设置材质名的项", msucc.Name, item.Key);
                                                NoticeBox.ShowBox(message, null);
                                                return;
                                            }
                                        }
                                    }
                                }
                                // A head group needs a specification name plus both the material
                                // and the specification of its vertical riser. The build pass
                                // turns each group into a riser record from textureid and
                                // specificationid.
                                if (msucc.Blocks != null)
                                {
                                    foreach (var item in msucc.Blocks)
                                    {
                                        if (string.IsNullOrEmpty(item.SpecificationName))
                                        {
                                            var message = string.Format("操作名：{0}\n喷头表中存在未设置规格的项", msucc.Name);
                                            NoticeBox.ShowBox(message, null);
                                            return;
                                        }
                                        if (string.IsNullOrEmpty(item.textureid))
                                        {
                                            var message = string.Format("操作名：{0}\n喷头表中存在未设置垂直立管材质的项", msucc.Name);
                                            NoticeBox.ShowBox(message, null);
                                            return;
                                        }
                                        if (string.IsNullOrEmpty(item.specificationid))
                                        {
                                            var message = string.Format("操作名：{0}\n喷头表中存在未设置垂直立管规格的项", msucc.Name);
                                            NoticeBox.ShowBox(message, null);
                                            return;
                                        }
                                    }
                                }

                                // Fittings need both Name and Specific. Specific becomes the
                                // specification name when a new specification is created below.
                                if (msucc.Fits != null)
                                {
                                    foreach (var item in msucc.Fits)
                                    {
                                        if (string.IsNullOrEmpty(item.Name))
                                        {
                                            var message = string.Format("操作名：{0}\n喷头表中存在未设置规格的项", msucc.Name);
                                            NoticeBox.ShowBox(message, null);
                                            return;
                                        }
                                        if (string.IsNullOrEmpty(item.Specific))
                                        {
                                            var message = string.Format("操作名：{0}\n管件表中存在未设置规格的项", msucc.Name);
                                            NoticeBox.ShowBox(message, null);
                                            return;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                BllInstance.Projectbll.DeleteSprinklerEndProjects();
                // These lists collect only new rows. They are written in one batch after the
                // loops, which keeps every write after validation.
                var insertprojectlist = new List<ProjectModel>();
                var insertwaterlist = new List<WaterModel>();
                var insertspecificationlist = new List<SpecificationsModel>();
                // The system record is looked up once by category and name. It supplies SystemID
                // for every project and water record created below.
                var sys = BllInstance.Systembll.GetModel("给排水", "自动喷淋末端部分");
                // 遍历每一个解决方案
                foreach (var Solution in this.results)
                {
                    foreach (var Layer in Solution.Layers)
                    {
                        if (Layer.windicators == null)
                        {
                            continue;
                        }
                        foreach (var item in Layer.windicators)
                        {
                            // Each operation yields two projects named layer name plus operation
                            // name. The first takes horizontal pipes, heads and fittings. The
                            // second, with the "-垂直立管" suffix, receives the riser records. Both
                            // carry the layer's Scale.
                            var projectId = Guid.NewGuid().ToString();
                            var projectName = string.Format("{0}{1}", Layer.LayerName, item.Name);
                            var project = new ProjectModel(projectId, projectName, null, sys.ID, "给排水", "倍", Layer.Scale);
                            insertprojectlist.Add(project);
                            var riserProjectId = Guid.NewGuid().ToString();
                            var riserProjectName = string.Format("{0}{1}-垂直立管", Layer.LayerName, item.Name);
                            var riserProject = new ProjectModel(riserProjectId, riserProjectName, null, sys.ID, "给排水", "倍", Layer.Scale);
                            insertprojectlist.Add(riserProject);

                            // A savetuple row holds a label, texture ID, specification ID, formula
                            // terms and CAD handles. A savetuple2 row holds the riser texture ID,
                            // riser specification ID, formula terms and handles.
                            var savetuple = new List<Tuple<string, string, string, List<string>, List<string>>>();
                            var savetuple2 = new List<Tuple<string, string, List<string>, List<string>>>();

                            if (item.Lines != null)
                            {
                                foreach (var kp in item.Lines)
                                {
                                    // Lines from the three mark groups are handled alike, in the
                                    // order DiffMark, NullMark, SameMark. That order sets the
                                    // order in which their lengths enter the formula.
                                    var lines_list = new List<WLine>[] { kp.Value.Lines_DiffMark, kp.Value.Lines_NullMark, kp.Value.Lines_SameMark };
                                    foreach (var lines in lines_list)
                                    {
                                        foreach (var line in lines)
                                        {
                                            var savedLine = new SavedLine();
                                            savedLine.wlinemodel = line;

                                            var lineLookup = new LineRowLookup();
                                            lineLookup.line = savedLine;
                                            lineLookup.firstspecificationmodel = allspecificationlist.FirstOrDefault(savedLine.IsLineSize);
                                            // When no existing specification matches, a new one is
                                            // made from the trimmed detected mark and the line's
                                            // texture. It is added to both lists, so the next line
                                            // with the same data finds it instead of creating a
                                            // duplicate.
                                            if (lineLookup.firstspecificationmodel == null)
                                            {
                                                lineLookup.firstspecificationmodel = new SpecificationsModel();
                                                lineLookup.firstspecificationmodel.ID = Guid.NewGuid().ToString();
                                                lineLookup.firstspecificationmodel.name = savedLine.wlinemodel.DetectedMark.Trim();
                                                lineLookup.firstspecificationmodel.TextureID = savedLine.wlinemodel.TextureID;
                                                // orderID is one more than the number of
                                                // specifications matching IsLineTexture. For example, two
                                                // matches give orderID 3.
                                                lineLookup.firstspecificationmodel.orderID = allspecificationlist.Count(savedLine.IsLineTexture) + 1;
                                                insertspecificationlist.Add(lineLookup.firstspecificationmodel);
                                                allspecificationlist.Add(lineLookup.firstspecificationmodel);
                                            }
                                            // Lines that resolve to the same row through IsLineRow are
                                            // merged. Their terms and handles are appended to one
                                            // row, which becomes one summed record.
                                            var row = savetuple.FirstOrDefault(lineLookup.IsLineRow);
                                            if (row == null)
                                            {
                                                row = Tuple.Create("楼层水平管", savedLine.wlinemodel.TextureID, lineLookup.firstspecificationmodel.ID, new List<string>(), new List<string>());
                                                savetuple.Add(row);
                                            }
                                            // Each line adds one formula term, its length passed
                                            // through StaticHelper.RoundNumbers with 2. Its handle goes in
                                            // at the same position.
                                            row.Item4.Add(StaticHelper.RoundNumbers(savedLine.wlinemodel.Length.ToString(), 2));
                                            row.Item5.Add(savedLine.wlinemodel.Handle);
                                        }
                                    }

                                }
                            }

                            if (item.Blocks != null)
                            {
                                foreach (var blocks in item.Blocks)
                                {
                                    var savedHeadGroup = new SavedHeadGroup();
                                    savedHeadGroup.waterblockcollection = blocks;
                                    var headLookup = new HeadSizeLookup();
                                    headLookup.headGroup = savedHeadGroup;
                                    // Head material is the texture named "喷头末端" in the "给排水"
                                    // system. Every head group uses it, not the riser texture
                                    // checked in the validation pass.
                                    headLookup.textureid = this.alltexturelist.FirstOrDefault((TextureModel predicate) => predicate.systemName == "给排水" && predicate.name == "喷头末端").ID;
                                    var firstspecificationmodel = this.allspecificationlist.FirstOrDefault(headLookup.IsHeadSize);
                                    if (firstspecificationmodel == null)
                                    {
                                        firstspecificationmodel = new SpecificationsModel();
                                        firstspecificationmodel.ID = Guid.NewGuid().ToString();
                                        firstspecificationmodel.name = savedHeadGroup.waterblockcollection.SpecificationName;
                                        firstspecificationmodel.TextureID = headLookup.textureid;
                                        // Same ordering rule as for pipe specifications: the count
                                        // of matches plus one.
                                        firstspecificationmodel.orderID = this.allspecificationlist.Count(headLookup.IsHeadTexture) + 1;
                                        insertspecificationlist.Add(firstspecificationmodel);
                                        this.allspecificationlist.Add(firstspecificationmodel);
                                    }
                                    var handles = new List<string>();
                                    // The handles of every head in the group are collected once
                                    // and shared by both rows built below.
                                    foreach (var block in blocks.Blocks)
                                    {
                                        handles.Add(block.Handle);
                                    }
                                    // Each head group gets its own row without a search for an
                                    // existing one, and the head count is its only formula term.
                                    // The riser row reuses the same handle list and records length
                                    // times count, so a length of 1.5 with 4 heads gives "1.5*4".
                                    savetuple.Add(Tuple.Create(null as string, headLookup.textureid, firstspecificationmodel.ID, new List<string>() { blocks.Blocks.Count.ToString() }, handles));
                                    savetuple2.Add(Tuple.Create(blocks.textureid, blocks.specificationid, new List<string>() { string.Format("{0}*{1}", blocks.Length, blocks.Blocks.Count) }, handles));
                                }
                            }

                            if (item.Fits != null)
                            {
                                foreach (var fitmodel in item.Fits)
                                {
                                    var savedFitting = new SavedFitting();
                                    savedFitting.fitmodel = fitmodel;

                                    var fittingLookup = new FittingSizeLookup();
                                    fittingLookup.fitting = savedFitting;
                                    // The fitting texture is the first texture matching IsFittingTexture. It is
                                    // resolved before the specification lookup, which depends on
                                    // fittingLookup.textureid.
                                    fittingLookup.textureid = this.alltexturelist.FirstOrDefault(savedFitting.IsFittingTexture).ID;
                                    fittingLookup.firstspecificationmodel = this.allspecificationlist.FirstOrDefault(fittingLookup.IsFittingSize);
                                    if (fittingLookup.firstspecificationmodel == null)
                                    {
                                        fittingLookup.firstspecificationmodel = new SpecificationsModel();
                                        fittingLookup.firstspecificationmodel.ID = Guid.NewGuid().ToString();
                                        fittingLookup.firstspecificationmodel.name = savedFitting.fitmodel.Specific;
                                        fittingLookup.firstspecificationmodel.TextureID = fittingLookup.textureid;
                                        fittingLookup.firstspecificationmodel.orderID = this.allspecificationlist.Count(fittingLookup.IsSizeTexture) + 1;
                                        insertspecificationlist.Add(fittingLookup.firstspecificationmodel);
                                        this.allspecificationlist.Add(fittingLookup.firstspecificationmodel);
                                    }
                                    // A fitting that resolves to an existing row through IsFittingRow adds
                                    // its handle count as another term and appends all its
                                    // handles. Several fitting models can therefore sum into one
                                    // record.
                                    var row = savetuple.FirstOrDefault(fittingLookup.IsFittingRow);
                                    if (row == null)
                                    {
                                        row = Tuple.Create(null as string, fittingLookup.textureid, fittingLookup.firstspecificationmodel.ID, new List<string>(), new List<string>());
                                        savetuple.Add(row);
                                    }
                                    row.Item4.Add(savedFitting.fitmodel.Handles.Count.ToString());
                                    row.Item5.AddRange(savedFitting.fitmodel.Handles);
                                }
                            }

                            int i;
                            // orderindex numbers records within one operation and restarts at 1
                            // for the next. Both loops share it, so riser records continue the
                            // numbering after the horizontal ones.
                            int orderindex = 1;
                            using (IEnumerator<Tuple<string, string, string, List<string>, List<string>>> enumerator = savetuple.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    var row = enumerator.Current;
                                    var savemodel = new QueuedHorizontalRecord();
                                    savemodel.savewatermodel = new WaterModel();
                                    var record = savemodel.savewatermodel;
                                    record.ID = Guid.NewGuid().ToString();
                                    record.positionindex = orderindex;
                                    // Names look like "(1)楼层水平管". Head and fitting rows have a
                                    // null label, which formats as nothing, giving just "(2)".
                                    record.name = string.Format("({0}){1}", orderindex, row.Item1);
                                    record.orderID = orderindex;
                                    record.TextureID = row.Item2;
                                    record.SpecificationsID = row.Item3;
                                    // calc joins the terms with "+". For example, terms 3.50 and
                                    // 2.10 give "3.50+2.10".
                                    record.calc = string.Join("+", row.Item4);
                                    // These records belong to the horizontal project created for
                                    // this operation, not to the riser project.
                                    record.ProjectName = project.name;
                                    record.SystemID = project.SystemID;
                                    // The specification that IsRecordSize finds, searching in descending
                                    // orderID order, picks a slot in StaticHelper.waterguids:
                                    // orderID 3 gives index 2. When the index equals the list's
                                    // size, one new GUID is appended. The same slot then yields
                                    // the same guid for every record that maps to it while the
                                    // list is kept.
                                    i = allspecificationlist.OrderByDescending((SpecificationsModel predicate) => predicate.orderID).FirstOrDefault(savemodel.IsRecordSize).orderID.Value - 1;
                                    if (i >= StaticHelper.waterguids.Count)
                                    {
                                        StaticHelper.waterguids.Add(Guid.NewGuid().ToString());
                                    }
                                    var dictionary = new Dictionary<string, List<DBResult>>();
                                    var dbresultlistone = new List<DBResult>();
                                    // The location holds one DBResult under "喷淋识别". It stores the
                                    // solution's document name, the handles and the same formula,
                                    // which ties the record back to the drawing objects.
                                    dbresultlistone.Add(new DBResult() { DocumentName = Solution.Name, Handles = row.Item5, Result = string.Join("+", row.Item4) });
                                    dictionary.Add("喷淋识别", dbresultlistone);
                                    record.location = StaticHelper.BinarySerialize(dictionary);
                                    record.guid = StaticHelper.waterguids[i];
                                    record.sign = StaticHelper.GetSign(Sign.Default, new Sign?(Sign.Default));
                                    record.oprationType = OprationType.AutoMatic.ToString();
                                    // When IsSameRecord finds a record already queued, that record's
                                    // formula is extended with this one and no new number is used.
                                    // orderindex therefore advances only for records actually
                                    // queued.
                                    var queued = insertwaterlist.FirstOrDefault(savemodel.IsSameRecord);
                                    if (queued == null)
                                    {
                                        insertwaterlist.Add(record);
                                        orderindex++;
                                    }
                                    else
                                    {
                                        queued.calc = queued.calc + "+" + record.calc;
                                    }
                                }
                            }

                            // Riser rows are turned into records the same way and continue the
                            // numbering from the horizontal rows.
                            using (var o = savetuple2.GetEnumerator())
                            {
                                while (o.MoveNext())
                                {
                                    var row = o.Current;
                                    var savemodel = new QueuedRiserRecord();
                                    savemodel.savewatermodel = new WaterModel();
                                    var record = savemodel.savewatermodel;

                                    record.ID = Guid.NewGuid().ToString();
                                    record.positionindex = orderindex;
                                    // Riser records are always named "(n)楼层立管" and are attached to
                                    // the riser project.
                                    record.name = string.Format("({0})楼层立管", orderindex);
                                    record.orderID = orderindex;
                                    record.TextureID = row.Item1;
                                    record.SpecificationsID = row.Item2;
                                    record.calc = string.Join("+", row.Item3);
                                    record.ProjectName = riserProject.name;
                                    record.SystemID = project.SystemID;
                                    i = allspecificationlist.OrderByDescending((SpecificationsModel predicate) => predicate.orderID).FirstOrDefault(savemodel.IsRecordSize).orderID.Value - 1;
                                    if (i >= StaticHelper.waterguids.Count)
                                    {
                                        StaticHelper.waterguids.Add(Guid.NewGuid().ToString());
                                    }
                                    var dictionary = new Dictionary<string, List<DBResult>>();
                                    var dbresultlistone = new List<DBResult>();
                                    // Unlike the horizontal rows, Result here is the number of
                                    // handles, while calc holds the length-times-count term.
                                    dbresultlistone.Add(new DBResult() { DocumentName = Solution.Name, Handles = row.Item4, Result = row.Item4.Count.ToString() });
                                    dictionary.Add("喷淋识别", dbresultlistone);
                                    record.location = StaticHelper.BinarySerialize(dictionary);
                                    record.guid = StaticHelper.waterguids[i];
                                    record.sign = StaticHelper.GetSign(Sign.Default, new Sign?(Sign.Default));
                                    record.oprationType = OprationType.AutoMatic.ToString();
                                    var queued = insertwaterlist.FirstOrDefault(savemodel.IsSameRecord);
                                    if (queued == null)
                                    {
                                        insertwaterlist.Add(record);
                                        orderindex++;
                                    }
                                    else
                                    {
                                        queued.calc = queued.calc + "+" + record.calc;
                                    }
                                }
                            }

                        }
                    }

                }

                // Writes happen only here, after both passes, in this order: specifications, then
                // projects, then water records.
                BllInstance.Specificationsbll.BulkCopy(insertspecificationlist);
                BllInstance.Projectbll.BulkCopy(insertprojectlist);
                BllInstance.Waterbll.BulkSave(insertwaterlist);
                // SaveDictionary runs after the writes. The "AddSystem" message then carries the
                // database path and the system record to its subscribers.
                this.SaveDictionary();
                messenger.Send(new Message<object[]>(new object[] { SqliteHelper.Instance.path, sys }), "AddSystem");
                NoticeBox.ShowBox("数据保存完毕。", null);
            }

        }

        /// <summary>
        /// Toggles the CAD text-marker layer, with the button text serving as the state. Text
        /// containing "隐藏" means the layer is shown, and a click hides it.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            var x = sender as ToolStripItem;
            var show = !x.Text.Contains("隐藏");
            switch (show)
            {
                case false:
                    try
                    {
                        string strlayer = "CCZA文字标记图层";
                        // A missing drawing or layer surfaces as an exception from the COM call.
                        // The exception is logged as a warning and does not reach the user.
                        AcadLayer acadLayer = DBFunction.app.ActiveDocument.Layers.Item(strlayer);
                        acadLayer.LayerOn = false;
                        // Update redraws the application so the layer change shows at once.
                        DBFunction.app.Update();
                    }
                    catch (Exception ex)
                    {
                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    }
                    // The label switches to "显示" so the next click takes the show branch.
                    x.Text = x.Text.Replace("隐藏", "显示");
                    break;

                default:
                    try
                    {
                        string strlayer = "CCZA文字标记图层";
                        AcadLayer acadLayer = DBFunction.app.ActiveDocument.Layers.Item(strlayer);
                        // Turning the layer back on makes the text markers visible again.
                        acadLayer.LayerOn = true;
                        //指定文本可见
                        DBFunction.app.Update();//刷新
                    }
                    catch (Exception ex)
                    {
                        StaticHelper.LogException(ex, null, EventLogEntryType.Warning);
                    }
                    // The label switches back to "隐藏" so the next click hides the layer again.
                    x.Text = x.Text.Replace("显示", "隐藏");
                    break;
            }
        }
    }
}
