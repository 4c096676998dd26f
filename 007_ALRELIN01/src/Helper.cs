/*
 * Cascades a tree node's check state down to all of its descendants and up through its ancestors,
 * draws 1-based row numbers into a grid's row headers, reads and rewrites appSettings values in
 * the executable's config file, and caches system, texture and specification lists in a shared
 * dictionary keyed by table. The tree methods can take an AfterCheck handler, which they detach
 * around each programmatic Checked assignment and then reattach. InitOrderID fills the shared
 * dictionary in a fixed order and stops at the first list that is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;
using System.Xml;
using System.Text.RegularExpressions;

namespace ALRELIN._0._1
{
    internal static partial class StaticHelper
    {
        /// <summary>
        /// 设置子节点的选中状态
        /// </summary>
        public static void SetChildNodeCheckedState(this TreeNode selectedNode, bool treeViewStatus, TreeViewEventHandler callback = null)
        {
            Console.WriteLine(string.Format("【SetChildNodeCheckedState:】Name={0},Text={1}", selectedNode.Name, selectedNode.Text));

            // Recursion runs depth-first before this node is set, so the leaves change first and
            // every descendant ends up with treeViewStatus.
            foreach (TreeNode node in selectedNode.Nodes)
            {
                SetChildNodeCheckedState(node, treeViewStatus, callback);
            }

            // Nodes already in the target state are skipped, so no AfterCheck event fires for
            // them.
            if (selectedNode.Checked == treeViewStatus)
            {
                return;
            }
            // Detaching the handler keeps the callback from running again for this programmatic
            // change; it is reattached right after the assignment.
            if (callback != null)
                selectedNode.TreeView.AfterCheck -= callback;
            selectedNode.Checked = treeViewStatus;
            if (callback != null)
                selectedNode.TreeView.AfterCheck += callback;
        }

        public static void SetParentNodeCheckedState(this TreeNode currNode, TreeViewEventHandler callback = null)
        {
            Console.WriteLine(string.Format("【SetParentNodeCheckedState:】Name={0},Text={1}", currNode.Name, currNode.Text));
            TreeNode parentNode = currNode.Parent;
            if (parentNode != null)
            {
                // The parent counts as checked only if every child, currNode included, is checked;
                // for example, children that are checked, checked and unchecked give false.
                bool parentNodeCheckedState = true;

                TreeNodeCollection tc = parentNode.Nodes;
                foreach (TreeNode c in tc)
                {
                    if (!c.Checked)
                    {
                        parentNodeCheckedState = false;
                        break;
                    }
                }

                // The parent is assigned only when its state differs, which avoids raising
                // AfterCheck needlessly.
                if (parentNode.Checked != parentNodeCheckedState)
                {
                    if (callback != null)
                        currNode.TreeView.AfterCheck -= callback;
                    parentNode.Checked = parentNodeCheckedState;
                    if (callback != null)
                        currNode.TreeView.AfterCheck += callback;
                }
                // Recursion climbs to the root, and each level is recomputed from its own
                // children; it stops when Parent is null.
                SetParentNodeCheckedState(parentNode, callback);
            }
        }
    /// <summary>
    /// 修改datagridview的行表头
    /// </summary>
    /// <param name="dgv"></param>
    public static void SetRowNum(this DataGridView dgv)
    {
        dgv.SuspendLayout();
        // The numbers are painted once onto the control surface and are not stored in the header
        // cells.
        using (System.Drawing.Graphics g = dgv.CreateGraphics())
        {
              System.Drawing.SolidBrush sb = new       System.Drawing.SolidBrush(System.Drawing.Color.Black);
              try {
                int i;
                for (i = 0; i < dgv.Rows.Count; i++)
                {
                    DataGridViewRowHeaderCell head = dgv.Rows[i].HeaderCell;
                    System.Drawing.Rectangle rectangle = dgv.GetCellDisplayRectangle(-1, i, false);
                    // Rows scrolled out of view have an empty rectangle and get no number.
                    if (rectangle.IsEmpty) continue;
                    // X moves 3 pixels left for each extra digit to keep the numbers roughly
                    // aligned: row 9 gives offset 10, row 10 gives 7 and row 100 gives 4.
                    g.DrawString(Convert.ToString(i + 1, System.Globalization.CultureInfo.CurrentUICulture), head.InheritedStyle.Font, sb, rectangle.Location.X + 10 - ((i + 1).ToString().Length - 1) * 3, rectangle.Location.Y + 5);
                }
            }
            finally {
               if(Object.Equals(sb,null)==false) { sb.Dispose();
               }
            }
        }
        dgv.ResumeLayout();
    }

        private enum ModelType
        {
            Struct = 0,
            Enum = 1,
            String = 2,
            Object = 3,
            Else = 4,
        }
    }
    public class Helper
    {
        /// <summary>
        /// 更新某个键值的配置参数
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public static void UpdateConfig(string key, string value)
        {
            // The value that reaches disk comes from the XmlDocument edit below, which loads and
            // saves the executable's .config file directly.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings[key].Value = value;
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(Application.ExecutablePath + ".config");
            XmlNode xNode;
            XmlElement xElem1;
            // The XPath matches the first add element anywhere in the document whose key attribute
            // equals the key.
            xNode = xDoc.SelectSingleNode("//add[@key='" + key + "']");
            xElem1 = (XmlElement)xNode;
            xElem1.SetAttribute("value", value);
            xDoc.Save(Application.ExecutablePath + ".config");
        }
        /// <summary>
        /// 获取某个键的配置参数
        /// </summary>
        /// <param name="key">key</param>
        /// <returns></returns>
        public static string ReadConfig(string key)
        {
            // Read from the file UpdateConfig saves, as it is now: Mono's in-process AppSettings keep
            // the values of the program's start (read-only, and RefreshSection does not re-read
            // them). An absent key returns null instead of throwing.
            return ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath).AppSettings.Settings[key]?.Value;
        }

        /// <summary>
        /// 取出回路名称中的回路数，如 "2(YJV-4x35)"、"(YJV-4x35)*2" 或 "2×(YJV-4x35)" 为 2，并去掉它只留括号内的名称；没有时为 1
        /// </summary>
        public static int GetLoopScale(ref string loopName)
        {
            if (string.IsNullOrEmpty(loopName)) return 1;
            string name = loopName.Trim().Replace('（', '(').Replace('）', ')');
            Match match = Regex.Match(name, @"^(\d+)\s*[\*xX×]?\s*\((.+)\)$");
            bool countFirst = match.Success;
            if (!countFirst) match = Regex.Match(name, @"^\((.+)\)\s*[\*xX×]\s*(\d+)$");
            if (!match.Success) return 1;
            loopName = countFirst ? match.Groups[2].Value : match.Groups[1].Value;
            return int.Parse(countFirst ? match.Groups[1].Value : match.Groups[2].Value);
        }

        /// <summary>
        /// 排序码：材质类型序号.材质序号.规格序号.0，取自 dics_OrderIDs（找不到时按该系统重新读取）
        /// </summary>
        public static string GetOrderID(string systemID, string textureID, string specificationsID)
        {
            TextureModel texture = null;
            SpecificationsModel specification = null;
            for (int i = 0; i < 2; i++)
            {
                if (dics_OrderIDs.ContainsKey(SqliteHelper.enum_TableName.tb_Texture))
                    texture = (dics_OrderIDs[SqliteHelper.enum_TableName.tb_Texture] as List<TextureModel>).FirstOrDefault(t => t.ID == textureID);
                if (dics_OrderIDs.ContainsKey(SqliteHelper.enum_TableName.tb_Specifications))
                    specification = (dics_OrderIDs[SqliteHelper.enum_TableName.tb_Specifications] as List<SpecificationsModel>).FirstOrDefault(s => s.ID == specificationsID);
                if (texture != null && specification != null) break;
                if (i == 0) InitOrderID(systemID);
            }
            return string.Format("{0}.{1}.{2}.0", texture == null ? 0 : texture.typeorderid, texture == null ? 0 : texture.orderID ?? 0, specification == null ? 0 : specification.orderID ?? 0);
        }

        /// <summary>
        /// The shared cache holds List&lt;SystemModel&gt;, List&lt;TextureModel&gt; and
        /// List&lt;SpecificationsModel&gt; under their table keys; values are stored as object, so
        /// readers must cast them back.
        /// </summary>
        public static Dictionary<SqliteHelper.enum_TableName, object> dics_OrderIDs = new Dictionary<SqliteHelper.enum_TableName, object>();

        /// <summary>
        /// 创建每个系统的排序码
        /// </summary>
        public static void InitOrderID(string systemID = null)
        {
            if (Helper.dics_OrderIDs == null)
            {
                Helper.dics_OrderIDs = new Dictionary<SqliteHelper.enum_TableName, object>();
            }
            // Each list replaces or adds the entry under its key, so repeated calls refresh the
            // cache instead of failing on a duplicate key.
            object objDt = BllInstance.Systembll.GetSet();
            List<SystemModel> systems = objDt as List<SystemModel>;
            if (systems == null) return;
            if (Helper.dics_OrderIDs.ContainsKey(SqliteHelper.enum_TableName.tb_System))
            {
                Helper.dics_OrderIDs[SqliteHelper.enum_TableName.tb_System] = systems;
            }
            else
            {
                Helper.dics_OrderIDs.Add(SqliteHelper.enum_TableName.tb_System, systems);
            }


            objDt = BllInstance.Texturebll.GetSet();
            List<TextureModel> textures = objDt as List<TextureModel>;
            if (textures == null) return;
            if (Helper.dics_OrderIDs.ContainsKey(SqliteHelper.enum_TableName.tb_Texture))
            {
                Helper.dics_OrderIDs[SqliteHelper.enum_TableName.tb_Texture] = textures;
            }
            else
            {
                Helper.dics_OrderIDs.Add(SqliteHelper.enum_TableName.tb_Texture, textures);
            }
            // Specifications are loaded only when some texture has a systemID equal to the
            // argument; the default null matches only textures whose systemID is null.
            var texture = textures.FirstOrDefault(i => i.systemID == systemID);
            if (texture == null) return;
            objDt = BllInstance.Specificationsbll.GetSet();
            List<SpecificationsModel> specifications = objDt as List<SpecificationsModel>;
            if (specifications == null) return;
            if (Helper.dics_OrderIDs.ContainsKey(SqliteHelper.enum_TableName.tb_Specifications))
            {
                Helper.dics_OrderIDs[SqliteHelper.enum_TableName.tb_Specifications] = specifications;
            }
            else
            {
                Helper.dics_OrderIDs.Add(SqliteHelper.enum_TableName.tb_Specifications, specifications);
            }
        }

    }


    /// <summary>
    /// 备注特性(用于表示那些系统和其它系统的接口～)
    /// </summary>
    public class RemarkAttribute : Attribute
    {
        private string remark;
        public string Remark
        {
            get
            {
                return remark;
            }
            set { remark = value; }
        }
        public string SystemName { set; get; }
        public RemarkAttribute() { }
        /// <summary>
        /// This constructor sets SystemName and Remark to the same string.
        /// </summary>
        public RemarkAttribute(string systemName):this()
        {
            SystemName = systemName;
            Remark = systemName;
        }
    }
}
