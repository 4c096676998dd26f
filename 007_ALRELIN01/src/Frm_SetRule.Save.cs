/*
 * Builds grounding-coefficient rows for cable trays, one per system and practice, then merges,
 * renumbers, confirms and saves them. Save_Bridge_接地系数 drives the flow. AddSave_接地系数 produces new
 * projects and rows. AddSavewaterlist renumbers the rows through SetWaterOrderID, joins duplicates
 * and rounds their formulas. IsSave asks the user before an empty save, GetClearSpecificationids
 * collects the IDs to clear from a tree view, and Save bulk-writes everything and sets the tab
 * icon. The methods share the form's allprojectlist, allspecificationslist and alltexturelist, and
 * rows must be renumbered before they are matched and merged.
 */
using EnumCollection;
using Jalrelio;
using MouseKeyboardActivityMonitor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public  partial  class Frm_SetRule : UserControl
    {
        #region 桥架-接地系数  所有处理函数

        /// <summary>
        /// Returns new projects only for systems absent from allprojectlist, plus one row per
        /// system and per practice whose specification name exists. Both out lists are created
        /// before the early return, so callers get empty lists rather than null when GetData_接地系数
        /// yields nothing.
        /// </summary>
        private void AddSave_接地系数(out List< ProjectModel> saveprojectlist,out  List<WaterModel> savewaterlist)
        {
            Dictionary<string,List<string>> dicalltexturesystem = GetData_接地系数();
            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();
            if (dicalltexturesystem == null || dicalltexturesystem.Count == 0) return;

            List<string> practices = GetPracticeAndRules_接地系数();
       
            int orderid = 1;
            foreach (var dic in dicalltexturesystem)
            {
                ProjectModel projectmodel;
                #region 附属工程
                 // A system already in allprojectlist reuses that project and is not added to
                 // saveprojectlist. The second lookup keeps a new system from being added twice.
                 projectmodel = allprojectlist.FirstOrDefault(p =>p.SystemID==dic.Key);
                if (projectmodel == null)
                {
                    projectmodel = saveprojectlist.FirstOrDefault(p => p.SystemID == dic.Key);
                    if (projectmodel == null)
                    {
                        projectmodel = new ProjectModel();
                        projectmodel.ID = Guid.NewGuid().ToString();
                        projectmodel.name = "附属工程";
                        projectmodel.SystemID = dic.Key;
                        projectmodel.systemType = "通风排烟";
                        projectmodel.Unit = "倍";
                        saveprojectlist.Add(projectmodel);
                    }
                }
                #endregion
                foreach (var practice in practices)
                {
                    // Practices with no specification of that name are skipped, so a system can
                    // get a project but no rows.
                    var firstspecificationsmodel = allspecificationslist.Where(p => p.name == practice).FirstOrDefault();
                    if (firstspecificationsmodel == null) continue;


                    #region 附属工程
                    string value;
                    
                        var calcs = new List<string>();
                        // Terms containing a minus are wrapped in brackets before joining, so
                        // ["1.2", "0.5-0.1"] gives "1.2+(0.5-0.1)". An empty list gives an empty
                        // formula.
                        foreach (var v in dic.Value)
                        {
                            if (v.Contains("-"))
                                calcs.Add(string.Format("({0})", v));
                            else
                                calcs.Add(v);
                        }
                        value = string.Join("+", calcs);

                    WaterModel waterModel = new WaterModel();
                    waterModel.ID = Guid.NewGuid().ToString();
                    waterModel.TextureID = firstspecificationsmodel.TextureID;
                    waterModel.SpecificationsID = firstspecificationsmodel.ID;
                    waterModel.SpecificationsName = firstspecificationsmodel.name;
                    waterModel.ProjectName = "附属工程";


                    waterModel.SystemID = dic.Key;
                    waterModel.calc = value;
                    waterModel.ExtCalc = waterModel.calc;
                    
                    // orderid is not advanced in this loop, so every row here gets 1 and the name
                    // "(1)". AddSavewaterlist renumbers them afterwards.
                    waterModel.positionindex = orderid;
                    waterModel.orderID = orderid;
                    waterModel.name = string.Format("({0})", waterModel.orderID);
                    waterModel.oprationType = OprationType.AutoMatic.ToString();
                    // Composite order key built from the 给排水 texture's orderID and the
                    // specification's orderID. For example, orderIDs 3 and 7 give "3.71.1".
                    waterModel.OrderID = string.Format("{0}.{1}1.1", this.alltexturelist.Where(p => p.systemName == "给排水").FirstOrDefault().orderID, firstspecificationsmodel.orderID);
                    savewaterlist.Add(waterModel);
                    #endregion
                }
            }
        }

        /// <summary>
        /// The empty lists declared first receive the merged result, while rep and reso hold the
        /// raw output of AddSave_接地系数.
        /// </summary>
        private void Save_Bridge_接地系数()
        {
           List<ProjectModel> saveprojectlist=new List< ProjectModel>();
           List<WaterModel> savewaterlist = new List<WaterModel>();

           List<ProjectModel> rep = null;
           List<WaterModel> reso = null;
           AddSave_接地系数( out rep, out  reso);

            int orderid = 1;
            // Numbering starts at 1 and formulas are rounded with the default accuracy of 2. The
            // returned next number is not used here.
            AddSavewaterlist(saveprojectlist, savewaterlist, rep, reso, orderid);

            // When nothing was built, the user chooses. On Yes the method goes on, so the old data
            // is cleared and an empty set is saved.
            if (!IsSave(savewaterlist)) return;
            string[] keys = null;
            string treeviewname = "treeview_桥架-接地系数";
            bool ishavesecondid = true;
            // Null keys make GetClearSpecificationids walk every root node of the tree view. True
            // also collects the specification IDs under each texture.
            var speclist = GetClearSpecificationids(treeviewname, keys, ishavesecondid);
            var ProjectBll = BllInstance.Projectbll;
            ProjectBll.ClearRepreject(ids, speclist.ToArray());
            Save("桥架", saveprojectlist, savewaterlist);
            NoticeBox.ShowBox("保存桥架-接地系数数据完毕！");
        }

        /// <param name="saveprojectlist">要保存的系统</param>
        /// <param name="savewaterlist">要保存的数据</param>
        /// <param name="projectlist">当前原有的系统</param>
        /// <param name="waterlist">当前原有的数据</param>
        /// <param name="orderid"></param>
        /// <param name="accuracy">精确度</param>
        private int AddSavewaterlist(List<ProjectModel> saveprojectlist, List<WaterModel> savewaterlist, List<ProjectModel> projectlist, List<WaterModel> waterlist, int orderid,int accuracy=2)
        {
            // Rows are renumbered first so that orderID and name are unique before matching. With
            // three rows and orderid 1, they become 1, 2 and 3, named "(1)" to "(3)", and 4 is
            // returned.
            orderid = SetWaterOrderID(waterlist, orderid);

            foreach (var projectmodel in projectlist)
            {
                // Projects are identified by name plus SystemID, and a project already in the
                // target list is kept.
                if (!saveprojectlist.Exists(p => p.name == projectmodel.name && p.SystemID == projectmodel.SystemID))
                    saveprojectlist.Add(projectmodel);
            }
            foreach (var watermodel in waterlist)
            {
                // A row matching on order number, name, specification, project and system is not
                // added again. Instead its formula is appended with "+", and a formula starting
                // with "-" is wrapped, so "2" merged with "-0.5" gives "2+(-0.5)". ExtCalc of the
                // kept row stays unchanged.
                var obj = savewaterlist.Where(p => p.orderID == watermodel.orderID && p.name == watermodel.name && p.SpecificationsName == watermodel.SpecificationsName && p.ProjectName == watermodel.ProjectName && p.SystemID == watermodel.SystemID).FirstOrDefault();
                if (obj == null) savewaterlist.Add(watermodel); 
                else if (!string.IsNullOrEmpty(watermodel.calc)){
                    if(watermodel.calc.FirstOrDefault()=='-')
                    obj.calc = obj.calc+ "+"+string.Format("({0})", watermodel.calc) ;
                    else
                    obj.calc = obj.calc +"+"+   watermodel.calc; 
                    }
            }
            // accuracy is an int, so the null test always passes. Only an accuracy below 10
            // applies StaticHelper.RoundNumbers, and it does so to every row in the target list.
            if (accuracy != null&&accuracy<10)
            {
                foreach (var watermodel in savewaterlist)
                {
                    watermodel.calc=StaticHelper.RoundNumbers(watermodel.calc,accuracy);
                }
            }
                return orderid;
        }

        /// <summary>
        /// OrderBy is stable, so rows sharing a positionindex, like the all-1 rows from
        /// AddSave_接地系数, keep their list order. positionindex, orderID and name are overwritten,
        /// and the next free number is returned.
        /// </summary>
        private int SetWaterOrderID(List<WaterModel>waterlist,int orderid)
        {
            foreach (var waternewmodel in waterlist.OrderBy(p => p.positionindex))
            {
                waternewmodel.positionindex = orderid;
                waternewmodel.orderID = orderid;
                waternewmodel.name = string.Format("({0})", waternewmodel.orderID);
                ++orderid;
            }
            return orderid;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tabpagename"></param>
        /// <param name="saveprojectlist"></param>
        /// <param name="savewaterlist"></param>
        private void Save(string tabpagename, List<ProjectModel> saveprojectlist, List<WaterModel> savewaterlist)
        {
            // The search descends through child controls. If the page is missing, only the icon
            // update is skipped.
            var tabpage = this.Controls.Find(tabpagename, true).FirstOrDefault() as TabPage;
            if (saveprojectlist != null)
            {
                //过滤,成果乘数必须为 1.
                foreach (var projectmodel in saveprojectlist)
                {
                    projectmodel.Multiple = "1"; //重要
                }
                BllInstance.Projectbll.BulkCopy(saveprojectlist);
                // Read again, so a later save in this window finds the projects saved here.
                allprojectlist = BllInstance.Projectbll.GetSet();
            }
            int tipravecount = 0;
            // This local list hides the form's allspecificationslist and is read fresh from the
            // store for the write.
            var allspecificationslist = BllInstance.Specificationsbll.GetSet();
            if (savewaterlist != null)
            {


                // WindBulk is called once per pair of system and project name, each time with that
                // pair's keys and the full row list. tipravecount counts these calls.
                var systemgroupdata = savewaterlist.GroupBy(predicate => predicate.SystemID);
                foreach (var system in systemgroupdata)
                {
                    var projectgroupdata = system.GroupBy(predicate => predicate.ProjectName);
                    foreach (var project in projectgroupdata)
                    {
                        BllInstance.Waterbll.WindBulk(system.Key, project.Key, savewaterlist, allspecificationslist);
                        tipravecount += 1;
                    }
                }
            }
            // "Green" is a key of the image list. When no rows were written the key becomes null,
            // which clears the icon.
            if (tabpage != null) tabpage.ImageKey = tipravecount > 0 ? "Green" : null;
        }

        /// <summary>
        /// Returns an empty list unless exactly one control has the given name. GetAllKeys yields
        /// strings or string arrays of texture IDs, and any other item throws TypeAccessException.
        /// The result can hold duplicates.
        /// </summary>
        private List<string> GetClearSpecificationids(string treeviewname, string[] keys = null, bool ishavetextureid = true)
        {
            List<string> speclist = new List<string>();
            var controls = this.Controls.Find(treeviewname, true);
            if (controls.Length == 1)
            {
                var treeview = controls.FirstOrDefault() as TreeView;
                if (keys == null || keys.Length == 0)
                {
                    // Without keys, every root node is walked. Each texture ID is added, and with
                    // ishavetextureid set, so are the IDs of its specifications.
                    foreach (TreeNode treenode in treeview.Nodes)
                    {
                        {

                            IList treeviewmodel = GetAllKeys(treenode);
                            foreach (var alltextureid in treeviewmodel)
                            {
                                if (alltextureid is string[])
                                {
                                    if (ishavetextureid)
                                        foreach (var _alltextureid in alltextureid as string[])
                                        {
                                            foreach (var specificationsmodel in allspecificationslist.Where(p => p.TextureID == _alltextureid))
                                                speclist.Add(specificationsmodel.ID);
                                            speclist.Add(_alltextureid);
                                        }

                                    // With ishavetextureid set, each texture ID of an array was
                                    // already added above, so here it is added a second time.
                                    foreach (var _alltextureid in alltextureid as string[])
                                    {
                                        speclist.Add(_alltextureid);
                                    }
                                }
                                else if (alltextureid is string)
                                {
                                    if (ishavetextureid)
                                        foreach (var specificationsmodel in allspecificationslist.Where(p => p.TextureID == (alltextureid as string)))
                                            speclist.Add(specificationsmodel.ID);
                                    speclist.Add(alltextureid.ToString());
                                }
                                else
                                {
                                    throw new TypeAccessException("GetClearSpecificationids Error .");
                                }
                            }
                        }

                    }
                }
                else
                {
                    // With keys, nodes are looked up by key. Texture IDs from string arrays are
                    // added, but a single string contributes only its specification IDs.
                    foreach (var key in keys)
                    {
                        IList treeviewmodel = GetAllKeys(treeview.Nodes[key]);
                        foreach (var alltextureid in treeviewmodel)
                        {
                            if (alltextureid is string[])
                            {
                                if (ishavetextureid)
                                    foreach (var _alltextureid in alltextureid as string[])
                                    {
                                        foreach (var specificationsmodel in allspecificationslist.Where(p => p.TextureID == _alltextureid))
                                            speclist.Add(specificationsmodel.ID);
                                    }

                                foreach (var _alltextureid in alltextureid as string[])
                                {
                                    speclist.Add(_alltextureid);
                                }
                            }
                            else if (alltextureid is string)
                            {
                                if (ishavetextureid)
                                    foreach (var specificationsmodel in allspecificationslist.Where(p => p.TextureID == (alltextureid as string)))
                                        speclist.Add(specificationsmodel.ID);
                            }
                            else
                            {
                                throw new TypeAccessException("GetClearSpecificationids Error .");
                            }
                        }
                    }
                }
            }
            return speclist;
        }

        /// <summary>
        /// Only List&lt;WaterModel&gt; and List&lt;ElectricalModel&gt; are counted. Any other
        /// object counts as zero and leads to the prompt.
        /// </summary>
        private bool IsSave(object obj)
        {
            int count = 0;
            bool istrue = obj is List<WaterModel>;
            if (istrue)
                count = (obj as List<WaterModel>).Count;
            else if (obj is List<ElectricalModel>)
                count = (obj as List<ElectricalModel>).Count;

            bool issave = count != 0;
            if (!issave)
            {
                Dictionary<DialogResult, string> buttondic = new Dictionary<DialogResult, string>();
                buttondic.Add(DialogResult.Yes, "清空原数据");
                buttondic.Add(DialogResult.No, "放弃");
                // Yes is labelled as clearing the old data and No as giving up. Only Yes makes the
                // method return true.
                var dr = NoticeBox.ShowBox(msg: string.Format("检测到当前没有要保存的数据，是否清空原有数据？"), buttons: System.Windows.Forms.MessageBoxButtons.YesNo, buttondic: buttondic);
                var result = dr == DialogResult.Yes == true;
                issave = result;
            }
            return issave;
        }

        #endregion

        #region///////////////InitializeComponent
        private System.ComponentModel.IContainer components = null;
        private Panel panel2;
        private TabControl tabControl1;
        private ImageList imageList1;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
           this.components = new System.ComponentModel.Container();
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_SetRule));
           this.panel2 = new System.Windows.Forms.Panel();
           this.tabControl1 = new System.Windows.Forms.TabControl();
           this.imageList1 = new System.Windows.Forms.ImageList(this.components);
           this.panel2.SuspendLayout();
           this.SuspendLayout();
           // 
           // panel2
           // 
           this.panel2.Controls.Add(this.tabControl1);
           this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
           this.panel2.Location = new System.Drawing.Point(0, 0);
           this.panel2.Name = "panel2";
           this.panel2.Size = new System.Drawing.Size(717, 570);
           this.panel2.TabIndex = 1;
           // 
           // tabControl1
           // 
           this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.tabControl1.ImageList = this.imageList1;
           this.tabControl1.Location = new System.Drawing.Point(0, 0);
           this.tabControl1.Name = "tabControl1";
           this.tabControl1.SelectedIndex = 0;
           this.tabControl1.Size = new System.Drawing.Size(717, 570);
           this.tabControl1.TabIndex = 0;
           // 
           // imageList1
           // 
           this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
           this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
           this.imageList1.Images.SetKeyName(0, "Red");
           this.imageList1.Images.SetKeyName(1, "Yellow");
           this.imageList1.Images.SetKeyName(2, "Green");
           // 
           // Frm_SetRule
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.Controls.Add(this.panel2);
           this.Name = "Frm_SetRule";
           this.Size = new System.Drawing.Size(717, 570);
           this.Load += new System.EventHandler(this.Frm_SetRule_Load);
           this.panel2.ResumeLayout(false);
           this.ResumeLayout(false);

        }
        #endregion
    }
}
