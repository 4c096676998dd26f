/*
 * Code for the estimating panel that hosts the system tree and its calculation grids, and reacts
 * to tree clicks, messages from other views and a backup timer. RegisterMessage subscribes this
 * control to named messages. Each handler first checks that the parent's Tag equals
 * SqliteHelper.Instance.path, then selects a tree node or reloads, marks the matching grid rows
 * and scrolls to them. The "CloseFile" message reverses the setup: it saves, closes the
 * connection, unregisters and detaches the timer handler. GetKeyValue is a standalone helper that
 * pulls bracketed names out of a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
  public partial class DefineForm : UserControl
  {
    private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Nodes without a Tag are ignored, so the later casts to SystemModel only run on system
      // child nodes.
      if (e.Node.Tag == null)
        return;
      if (e.Button == MouseButtons.Left)
      {
        // Clears the highlight on every child of the first root before marking the clicked node
        // yellow, so at most one system stays highlighted.
        foreach (TreeNode treeNode in treeView1.Nodes[0].Nodes)
          treeNode.BackColor = Control.DefaultBackColor;
        treeView1.SelectedNode = e.Node;
        e.Node.BackColor = Color.Yellow;
        // The grids are reloaded only when the 计算式 or 分系统明细表 tab is showing; on other tabs the
        // click still moves the selection and locates the system in the summary grid.
        if (tabControl1.SelectedTab.Name == "计算式" || tabControl1.SelectedTab.Name == "分系统明细表")
          LoadNode();
        string systemid = (e.Node.Tag as SystemModel).ID;
        DataGridView dataGridView = dgv_汇总表;
        ToLocation(systemid, dataGridView);
      }
      else if (e.Button == MouseButtons.Right)
      {
        // A right click only stores the node's SystemModel on the 打开小表 menu item, so its click
        // handler can later read which system the menu was opened for.
        ToolStripMenuItem toolStripMenuItem = 打开小表ToolStripMenuItem;
        TreeNode node = e.Node;
        toolStripMenuItem.Tag = node.Tag;
      }
    }

    /// <summary>
    /// Every subscription is keyed by a message name and this instance, so all of them can be
    /// dropped at once with messenger.Unregister(this) when the file closes.
    /// </summary>
    private void RegisterMessage()
    {
      messenger.Register<Message<ElectricalBasicModel>>(this, "ElectricalBasicModelToLocation", (Action<Message<ElectricalBasicModel>>) (_model =>
      {
        // Messages are handled only by the panel whose parent is tagged with the current database
        // path; the other open panels ignore them.
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        bool flag = false;
        ElectricalBasicModel model = _model.Content;
        if (model == null)
          return;
        dgv_计算式表.ClearSelection();
        foreach (DataGridViewRow row in dgv_计算式表.Rows)
        {
          if (row.Tag is ElectricalModel && ((ElectricalModel) row.Tag).ID == model.ID)
          {
            if (!flag)
            {
              // Scrolls so that the first match sits ten rows below the top: a match at row 35
              // gives first row 25, and a match at row 15 scrolls to 0. The flag makes only the
              // first match set the scroll position, while every match is selected.
              dgv_计算式表.FirstDisplayedScrollingRowIndex = row.Index > 20 ? row.Index - 10 : 0;
              flag = true;
            }
            row.Selected = true;
          }
        }
        FormParentBringToFront();
      }));
      messenger.Register<Message<List<string>>>(this, "TextureToLocation", (Action<Message<List<string>>>) (idsContent =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        // The list holds the system ID first, followed by the row IDs, so fewer than two entries
        // means there is nothing to locate.
        if (idsContent.Content.Count < 2)
          return;
        string systemid = idsContent.Content.FirstOrDefault<string>();
        List<string> ids = idsContent.Content.Where(id => id != systemid).ToList<string>();
        foreach (TreeNode node in treeView1.Nodes[0].Nodes)
        {
          SystemModel tag = node.Tag as SystemModel;
          if (tag.ID == systemid)
          {
            treeView1.SelectedNode = node;
            break;
          }
        }
        // The grid is taken before the reload switch, and the IDs are then matched against
        // whatever rows it holds after the reload.
        DataGridView dgv = GetSelectDGV();
        switch (tabControl1.SelectedIndex)
        {
          case 0:
          case 1:
            LoadNode();
            break;
          case 3:
            // On the fourth tab the summary is rebuilt only when it has no data source yet.
            if (dgv_汇总表.DataSource == null)
              RefreshSum();
            break;
        }
        if (dgv != null)
        {
          List<int> rowindexsByDatasourceIDs = GetRowindexsByDatasourceIDs(ids, dgv);
          SelectRowindexs(dgv, rowindexsByDatasourceIDs);
        }
        FormParentBringToFront();
      }));
      messenger.Register<Message<object>>(this, "BigTableToLocation", (Action<Message<object>>) (obj =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        // The content is expected to be a two-element array: the model Type, then the DataRow from
        // the big table whose columns identify the target rows.
        object[] objArray = (object[]) obj.Content;
        Type type = objArray[0] as Type;
        DataRow row = objArray[1] as DataRow;
        string systemid = row["SystemID"].ToString();
        ClickNode(systemid);
        selectdgv.ClearSelection();
        DataTable dataTable = selectdgv.DataSource as DataTable;
        List<int> intList = new List<int>();
        if (type == typeof(WaterModel))
        {
          string textureID = row["textureID"].ToString();
          string specificationsID = row["specificationsID"].ToString();
          string projectName = row["projectName"].ToString();
          // num counts the DataTable rows and is used directly as the grid row index. This holds
          // only while the grid rows follow the table order.
          int num = -1;
          foreach (DataRow current in dataTable.Rows)
          {
            ++num;
            WaterModel.WaterViewModel waterViewModel = current["model"] as WaterModel.WaterViewModel;
            if (waterViewModel == null)
              continue;
            // Only rows of the AutoMatic operation type are matched; rows of any other type are
            // skipped even when their keys match.
            if (waterViewModel.oprationType != OprationType.AutoMatic.ToString())
              continue;
            if (waterViewModel.ProjectName == projectName && waterViewModel.TextureID == textureID && waterViewModel.SpecificationsID == specificationsID)
              intList.Add(num);
          }
        }
        else if (type == typeof(ElectricalModel))
        {
          string orderID = row["OrderID"].ToString();
          string projectid = row["projectID"].ToString();
          int num = -1;
          foreach (DataRow current in dataTable.Rows)
          {
            ++num;
            ElectricalModel electricalModel = current["model"] as ElectricalModel;
            if (electricalModel == null)
              continue;
            if (electricalModel.oprationType != OprationType.AutoMatic.ToString())
              continue;
            if (electricalModel.OrderID == orderID && electricalModel.ID == projectid)
              intList.Add(num);
          }
        }
        if (intList.Count != 0)
          selectdgv.FirstDisplayedScrollingRowIndex = intList.FirstOrDefault<int>() > 20 ? intList.FirstOrDefault<int>() - 10 : 0;
        foreach (int index in intList)
          selectdgv.Rows[index].Selected = true;
        FormParentBringToFront();
      }));
      messenger.Register<Message<SearcherModel>>(this, "GoToLocationByProjectModel", (Action<Message<SearcherModel>>) (_model =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        SearcherModel model = _model.Content;
        foreach (TreeNode node in treeView1.Nodes[0].Nodes)
        {
          // The system is found by node text equal to systemname, not by ID, so a rename breaks
          // the match.
          if (node.Text == model.systemname)
          {
            ClickNode((node.Tag as SystemModel).ID);
            break;
          }
        }
        selectdgv = GetSelectDGV();
        if (selectdgv == null)
          return;
        selectdgv.ClearSelection();
        object dataSource = selectdgv.DataSource;
        List<int> rowindexsByID = GetRowindexsByID(selectdgv, model.id);
        foreach (int index in rowindexsByID)
          selectdgv.Rows[index].Selected = true;
        if (rowindexsByID.Count != 0)
          selectdgv.FirstDisplayedScrollingRowIndex = rowindexsByID.Min() > 20 ? rowindexsByID.Min() - 10 : 0;
        foreach (int index in rowindexsByID)
          selectdgv.Rows[index].Selected = true;
      }));
      messenger.Register<Message<List<string>>>(this, "SumToLocation", (Action<Message<List<string>>>) (_systemtypeandids =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        List<string> idsList = _systemtypeandids.Content;
        // The first entry serves as the default system type. If any of the IDs resolves to a
        // system, that system's type replaces it.
        string systemType = idsList.FirstOrDefault<string>();
        SystemModel systemModel = BllInstance.Systembll.GetSetbySystemids(idsList.ToArray()).FirstOrDefault<SystemModel>();
        if (systemModel != null)
          systemType = systemModel.systemtype;
        string[] ids = idsList.ToArray();
        List<int> rows = new List<int>();
        DataTable dataTable;
        int num;
        switch (systemType)
        {
          case "给排水":
          case "通风排烟":
          case "桥架":
          case "外墙保温":
            // Each case resolves the owning system through a different business object, passes it
            // to CheckAndLoadNode, and then scans selectdgv's table for rows whose model carries
            // one of the IDs.
            WaterModel waterModel = BllInstance.Waterbll.GetSetByIDs(ids).FirstOrDefault<WaterModel>();
            if (waterModel == null)
              return;
            CheckAndLoadNode(waterModel.SystemID);
            dataTable = selectdgv.DataSource as DataTable;
            if (dataTable == null || !dataTable.Columns.Contains("model"))
              return;
            num = -1;
            foreach (DataRow current in dataTable.Rows)
            {
              ++num;
              WaterModel.WaterViewModel waterViewModel = current["model"] as WaterModel.WaterViewModel;
              if (waterViewModel == null)
                continue;
              if (idsList.Contains(waterViewModel.ID))
                rows.Add(num);
              // A row also matches when any of its datasourceids is in the list, so one row can be
              // added several times; selecting it twice has no further effect.
              if (waterViewModel.datasourceids != null)
              {
                foreach (string id in waterViewModel.datasourceids)
                {
                  if (idsList.Contains(id))
                    rows.Add(num);
                }
              }
            }
            break;
          case "电气":
            CheckAndLoadNode(BllInstance.Electricalbasicbll.GetSystemIDs(ids).FirstOrDefault<string>());
            dataTable = selectdgv.DataSource as DataTable;
            if (dataTable == null || !dataTable.Columns.Contains("model"))
              return;
            num = -1;
            foreach (DataRow current in dataTable.Rows)
            {
              ++num;
              ElectricalModel electricalModel = current["model"] as ElectricalModel;
              if (electricalModel != null)
              {
                if (idsList.Contains(electricalModel.ID))
                  rows.Add(num);
              }
              else
              {
                // In the electrical and weak-current grids, a row whose model is not of the
                // system's own type is checked as a ProjectModel instead.
                ProjectModel projectModel = current["model"] as ProjectModel;
                if (projectModel != null && idsList.Contains(projectModel.ID))
                  rows.Add(num);
              }
            }
            break;
          case "弱电智能化":
            CheckAndLoadNode(BllInstance.Weakcurrentbll.GetSystemIDs(ids).FirstOrDefault<string>());
            dataTable = selectdgv.DataSource as DataTable;
            if (dataTable == null || !dataTable.Columns.Contains("model"))
              return;
            num = -1;
            foreach (DataRow current in dataTable.Rows)
            {
              ++num;
              WeakCurrentModel weakCurrentModel = current["model"] as WeakCurrentModel;
              if (weakCurrentModel != null)
              {
                if (idsList.Contains(weakCurrentModel.ID))
                  rows.Add(num);
              }
              else
              {
                ProjectModel projectModel = current["model"] as ProjectModel;
                if (projectModel != null && idsList.Contains(projectModel.ID))
                  rows.Add(num);
              }
            }
            break;
          case "点位":
          case "灯具":
            List<string> systemIDs = BllInstance.Lampsbll.GetSystemIDs(ids);
            List<ProjectModel> setByIDs = BllInstance.Projectbll.GetSetByIDs(systemIDs.ToArray());
            // When no project is found for the lamps' systems, the handler falls back to the first
            // lamp whose own ID is in the list and uses the system of that lamp's SystemID (a lamp
            // panel's key is 系统ID.材质ID).
            if (setByIDs.Count == 0)
            {
              List<LampsModel> set = BllInstance.Lampsbll.GetSet();
              if (set != null)
              {
                LampsModel firstLamp = set.FirstOrDefault<LampsModel>(lamp => ids.Contains(lamp.ID));
                if (firstLamp == null)
                  return;
                string lampSystemID = firstLamp.SystemID;
                CheckAndLoadNode(lampSystemID.Split('.')[0]);
              }
            }
            else
              CheckAndLoadNode(setByIDs.FirstOrDefault<ProjectModel>().SystemID);
            dataTable = selectdgv.DataSource as DataTable;
            if (dataTable == null || !dataTable.Columns.Contains("model"))
              return;
            num = -1;
            foreach (DataRow current in dataTable.Rows)
            {
              ++num;
              LampsModel lampsModel = current["model"] as LampsModel;
              if (lampsModel == null)
                continue;
              if (idsList.Contains(lampsModel.ID))
                rows.Add(num);
            }
            break;
        }
        if (rows.Count != 0)
          selectdgv.FirstDisplayedScrollingRowIndex = rows.FirstOrDefault<int>() > 20 ? rows.FirstOrDefault<int>() - 10 : 0;
        foreach (int index in rows)
          selectdgv.Rows[index].Selected = true;
        FormParentBringToFront();
      }));
      messenger.Register<Message<int>>(this, "Replace", (Action<Message<int>>) (rowindex =>
      {
        // A zero row index means no rows were changed, so no reload prompt is shown; any other
        // value asks the user before LoadNode reloads.
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path || rowindex.Content == 0)
          return;
        if (NoticeBox.ShowBox("替换", "该文件数据已被修改。\n你想重新加载吗？", MessageBoxButtons.YesNo) != DialogResult.Yes)
          return;
        LoadNode();
      }));
      messenger.Register<Message<object[]>>(this, "AddSystem", (Action<Message<object[]>>) (pathandsystemmodel =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        object obj = pathandsystemmodel.Content[0];
        SystemModel model = pathandsystemmodel.Content[1] as SystemModel;
        // Content[0] is a file path, and the system is added only if it belongs to this panel's
        // file.
        if (obj.ToString() != Parent.Tag.ToString())
          return;
        TreeNode node = new TreeNode()
        {
          Name = model.name,
          Text = model.name,
          Tag = model,
          ContextMenuStrip = ContextMenu_系统树子节点
        };
        // A system whose name is already in the tree is not added again. This check also
        // guarantees the later sorted position of the new name is unique.
        foreach (TreeNode existing in treeView1.Nodes["分部系统"].Nodes)
        {
          if (existing.Text == node.Text)
            return;
        }
        bool flag = false;
        // Invoke runs the insertion on the control's thread. The new name is placed at its sorted
        // position among the current node texts, assuming those are already in order.
        Invoke((EventHandler) delegate
        {
          List<string> tempList = new List<string>();
          foreach (TreeNode child in treeView1.Nodes["分部系统"].Nodes)
            tempList.Add(child.Text);
          tempList.Add(node.Text);
          tempList.Sort();
          if (tempList.IndexOf(node.Text) == 0)
          {
            treeView1.Nodes["分部系统"].Nodes.Insert(0, node);
          }
          else
          {
            // Walks the existing nodes until the one just before the new name's sorted position,
            // then inserts after it. Example: with nodes A and C, adding B sorts to A, B, C at
            // position 1; at index 0 the new node is inserted at 1.
            for (int index = 0; index <= treeView1.Nodes["分部系统"].Nodes.Count - 1; ++index)
            {
              if (tempList[index] == node.Text)
                flag = true;
              if (tempList.IndexOf(node.Text) - 1 == index && !flag)
              {
                treeView1.Nodes["分部系统"].Nodes.Insert(index + 1, node);
                break;
              }
            }
          }
        });
        LoadToolStripMenuItem();
      }));
      messenger.Register<Message<string>>(this, "All", (Action<Message<string>>) (all =>
      {
        if (Parent.Tag.ToString() != SqliteHelper.Instance.path)
          return;
        string content = all.Content;
        if (content == null)
          return;
        // Dispatches global commands: find and replace, block import, and the earthwork menu
        // action.
        switch (content)
        {
          case "查找和替换":
            FindAndReplace();
            break;
          case "导入文件数据":
            BlockStorage();
            break;
          case "附属工程":
            计算土方ToolStripMenuItem.PerformClick();
            break;
        }
      }));
      messenger.Register<Message<string>>(this, "CloseFile", (Action<Message<string>>) (path =>
      {
        // The handler runs only for the panel whose file is both the current database and the path
        // being closed.
        if (Parent == null || Parent.Tag.ToString() != SqliteHelper.Instance.path || Parent.Tag.ToString() != path.Content)
          return;
        // The CAD file list is saved before the connection is closed, because the save needs the
        // open database.
        BllInstance.Dictionarybll.Save("文件", "CAD关联文件", StaticHelper.BinarySerialize(IPCServer.cadfilelist), "CAD关联文件");
        SqliteHelper.Instance.CloseConnection();
        messenger.Unregister(this);
        timer_自动备份.Tick -= timer_AutoSave_Tick;
      }));
    }

    private void timer_AutoSave_Tick(object sender, EventArgs e)
    {
      FileInfo fileInfo = new FileInfo(Parent.Tag.ToString());
      string str = string.Format("{0}\\bak\\{1}_{2}（定时自动备份）.ccza.bak", Application.StartupPath, Path.GetFileNameWithoutExtension(fileInfo.Name), DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ffff"));
      if (!Directory.Exists(new FileInfo(str).DirectoryName))
        Directory.CreateDirectory(new FileInfo(str).DirectoryName);
      // A copy is made only when the file size differs from the previous tick, so a file edited
      // without a size change is not backed up on that tick.
      if (fileInfo.Length != lastfilesize)
        File.Copy(fileInfo.FullName, str, true);
      // The size is recorded on every tick, whether or not a copy was made.
      lastfilesize = fileInfo.Length;
      long length2 = fileInfo.Length;
      Console.WriteLine("【timer_AutoSave_Tick】" + length2);
    }

    private DataGridView SelectDefaultDGV()
    {
      int selectedIndex = tabControl1.SelectedIndex;
      // Any tab other than the first two is switched to the first, so the returned grid always
      // comes from tab 0 or tab 1.
      if (selectedIndex != 0 && tabControl1.SelectedIndex != 1)
        tabControl1.SelectedIndex = 0;
      DataGridView selectDataGridView = GetSelectDGV();
      return selectDataGridView;
    }

    private void BlockStorage()
    {
      // Only one block-storage window is allowed: an open one is focused instead of opening
      // another.
      foreach (Form form in Application.OpenForms)
      {
        if (form.Name == "Frm_BlockStorage")
        {
          form.Focus();
          return;
        }
      }
      Control parent = Parent.Parent.Parent;
      // The dialog opens modally only when the FormParent three levels up has the same path as
      // this panel's tag.
      if (string.Compare((parent as FormParent).path, Parent.Tag.ToString()) == 0)
      {
        using (Frm_BlockStorage frm = new Frm_BlockStorage(Parent.Tag.ToString()))
          frm.ShowDialog();
      }
    }

    private bool GetKeyValue(string str, ref List<string> list)
    {
      // regex1 finds parenthesised digit runs such as "(12)". regex2 finds bracketed segments,
      // scanning from right to left, so the later segments come first.
      Regex regex1 = new Regex("(\\(\\d+\\))");
      Regex regex2 = new Regex("(\\[.*?\\])", RegexOptions.RightToLeft);
      MatchCollection matchCollection1 = regex2.Matches(str);
      bool flag1 = false;
      foreach (Match match in matchCollection1)
      {
        string input = match.Value;
        // Only segments that contain a character in the CJK range 一-龥 are considered.
        Regex regex3 = new Regex("[一-龥]");
        if (regex3.IsMatch(input))
        {
          MatchCollection matchCollection2 = regex1.Matches(input);
          foreach (Match current in matchCollection2)
          {
            flag1 = true;
            // Example: "[钢管(12)]" loses "(12)", becomes "[钢管]", and after trimming the brackets
            // "钢管" is added to the list.
            input = input.Replace(current.Value, "");
          }
          // flag1 is never reset between segments. Once one segment has held a number, every later
          // CJK segment is added even if it has none. The return value is true if any number was
          // found.
          if (flag1)
          {
            string trim = input.Trim('[', ']');
            if (!list.Contains(trim) && !string.IsNullOrEmpty(trim))
              list.Add(trim);
          }
        }
      }
      return flag1;
    }
  }
}
