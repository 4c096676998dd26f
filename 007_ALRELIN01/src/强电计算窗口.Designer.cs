using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口:Form,IMessageFilter
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(强电计算窗口));
            this.tree_EleBox = new System.Windows.Forms.TreeView();
            this.contextMenuStrip_系统图分部 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.新建系统图分部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重命名系统图分部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除系统图分部ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.展开所有ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.折叠所有ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList_Color = new System.Windows.Forms.ImageList(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.com_System = new System.Windows.Forms.ComboBox();
            this.btn_deleteLine = new System.Windows.Forms.Button();
            this.btn_replenish = new System.Windows.Forms.Button();
            this.btn_Calc = new System.Windows.Forms.Button();
            this.bt_tools = new System.Windows.Forms.Button();
            this.btn_AddRow = new System.Windows.Forms.Button();
            this.contextMenuStrip_InsertLine = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入1行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入5行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.插入10行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button9 = new System.Windows.Forms.Button();
            this.ck_TopMost = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.bt_Save = new System.Windows.Forms.Button();
            this.btn_GetEleName = new System.Windows.Forms.Button();
            this.btn_GetLoopName = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_Multiple = new System.Windows.Forms.TextBox();
            this.contextMenuStrip_Multiple = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.倍数量长度F1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数点个数F2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数清空反查数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.倍数工具箱F6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tx_PreData = new System.Windows.Forms.TextBox();
            this.tx_Height = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dgv_data = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip_DGV = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.电缆头重新计算ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.只计配管ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.只计配线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消只记配管ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.此项不计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消此项不计ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.半开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.不计开槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.搜索ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.明配ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.吊顶内敷设ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.埋地敷设ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.钢结构配管ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.暗配ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.端子接线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.压铜接线端子ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以内ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以内ToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以内ToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以内ToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.焊铜接线端子ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem44 = new System.Windows.Forms.ToolStripMenuItem();
            this.无端子外部接线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.有端子外部接线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.复制纯文本ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.修改查找关键字ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem43 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem44 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem45 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem46 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem47 = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头3芯ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem48 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem49 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem51 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem52 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem53 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem54 = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头45芯ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem55 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem56 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem57 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem58 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem59 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem60 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem61 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem62 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem63 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem64 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem65 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem66 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem67 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem68 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头3芯ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem69 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem70 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem71 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem72 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem73 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem74 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem75 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头45芯ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem76 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem77 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem78 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem79 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem80 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem81 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem82 = new System.Windows.Forms.ToolStripMenuItem();
            this.缩电缆头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头3芯ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem83 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem84 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem85 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem86 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem87 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem88 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem89 = new System.Windows.Forms.ToolStripMenuItem();
            this.终端头45芯ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem90 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem91 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem92 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem93 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem94 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem95 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem96 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem97 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem98 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem99 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem101 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem102 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem103 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头3芯ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem104 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem105 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem106 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem107 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem108 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem109 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem110 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头45芯ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem111 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem112 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem113 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem114 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem115 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem116 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem117 = new System.Windows.Forms.ToolStripMenuItem();
            this.电缆分接箱穿刺分支器ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.电缆T型接线箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.矿物电缆头ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯ToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem118 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem119 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem120 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem121 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem122 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem123 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem124 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem125 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem126 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem127 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯ToolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem128 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem129 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem130 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem131 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem132 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem133 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem134 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem135 = new System.Windows.Forms.ToolStripMenuItem();
            this.控制电缆头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.中间头ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.芯以内ToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.铝芯电缆头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem36 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem37 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.mM2以内ToolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.密集母线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.密集母线槽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.插接箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.始端箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem36 = new System.Windows.Forms.ToolStripMenuItem();
            this.弹簧支架ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.密集母线弹簧支架ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.密集母线支持立柱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.终端箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以下ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.共箱母线ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.带形母线ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.每相一片ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.每相二片ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.每相三片ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.每相四片ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.mm2以下ToolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.滑触线ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以内ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以内ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以内ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以内ToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.a以内ToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.替换模板ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换计算式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换为上翻ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.替换为下翻ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.乘倍数ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip_InsertLine = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgv_Result = new System.Windows.Forms.DataGridView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.button4 = new System.Windows.Forms.Button();
            this.btn_PickSame = new System.Windows.Forms.Button();
            this.btn_SetEndEnt = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tx_Search = new System.Windows.Forms.TextBox();
            this.btn_SetStartEnt = new System.Windows.Forms.Button();
            this.btn_Search = new System.Windows.Forms.Button();
            this.btn_GetLineEnt = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.contextMenuStrip_配电箱 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重命名配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.移入其他系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.调整配电箱顺序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.转到大表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.不计配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.取消不计配电箱ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_系统图分部.SuspendLayout();
            this.contextMenuStrip_InsertLine.SuspendLayout();
            this.contextMenuStrip_Multiple.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).BeginInit();
            this.contextMenuStrip_DGV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.contextMenuStrip_配电箱.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree_EleBox
            // 
            this.tree_EleBox.ContextMenuStrip = this.contextMenuStrip_系统图分部;
            this.tree_EleBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree_EleBox.ImageIndex = 0;
            this.tree_EleBox.ImageList = this.imageList_Color;
            this.tree_EleBox.LabelEdit = true;
            this.tree_EleBox.Location = new System.Drawing.Point(0, 26);
            this.tree_EleBox.Margin = new System.Windows.Forms.Padding(0);
            this.tree_EleBox.Name = "tree_EleBox";
            this.tree_EleBox.PathSeparator = "";
            this.tree_EleBox.SelectedImageIndex = 0;
            this.tree_EleBox.ShowPlusMinus = false;
            this.tree_EleBox.ShowRootLines = false;
            this.tree_EleBox.Size = new System.Drawing.Size(159, 296);
            this.tree_EleBox.TabIndex = 0;
            this.tree_EleBox.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tree_EleBox_AfterLabelEdit);
            this.tree_EleBox.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tree_EleBox_NodeMouseClick);
            this.tree_EleBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_EleBox_KeyDown);
            this.tree_EleBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tree_EleBox_KeyPress);
            this.tree_EleBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tree_EleBox_KeyUp);
            // 
            // contextMenuStrip_系统图分部
            // 
            this.contextMenuStrip_系统图分部.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建系统图分部ToolStripMenuItem,
            this.重命名系统图分部ToolStripMenuItem,
            this.删除系统图分部ToolStripMenuItem,
            this.toolStripMenuItem5,
            this.toolStripMenuItem3,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem6,
            this.展开所有ToolStripMenuItem,
            this.折叠所有ToolStripMenuItem});
            this.contextMenuStrip_系统图分部.Name = "contextMenuStrip1";
            this.contextMenuStrip_系统图分部.Size = new System.Drawing.Size(173, 192);
            // 
            // 新建系统图分部ToolStripMenuItem
            // 
            this.新建系统图分部ToolStripMenuItem.Name = "新建系统图分部ToolStripMenuItem";
            this.新建系统图分部ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.新建系统图分部ToolStripMenuItem.Text = "新建系统图分部";
            this.新建系统图分部ToolStripMenuItem.Click += new System.EventHandler(this.新建系统图分部ToolStripMenuItem_Click);
            // 
            // 重命名系统图分部ToolStripMenuItem
            // 
            this.重命名系统图分部ToolStripMenuItem.Name = "重命名系统图分部ToolStripMenuItem";
            this.重命名系统图分部ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.重命名系统图分部ToolStripMenuItem.Text = "重命名系统图分部";
            this.重命名系统图分部ToolStripMenuItem.Click += new System.EventHandler(this.重命名系统图分部ToolStripMenuItem_Click);
            // 
            // 删除系统图分部ToolStripMenuItem
            // 
            this.删除系统图分部ToolStripMenuItem.Name = "删除系统图分部ToolStripMenuItem";
            this.删除系统图分部ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.删除系统图分部ToolStripMenuItem.Text = "删除系统图分部";
            this.删除系统图分部ToolStripMenuItem.Click += new System.EventHandler(this.删除系统图分部ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(169, 6);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem3.Text = "添加配电箱";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.添加配电箱ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem10.Text = "调整配电箱顺序";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.调整配电箱顺序ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItem11.Text = "转到大表";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.转到大表ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(169, 6);
            // 
            // 展开所有ToolStripMenuItem
            // 
            this.展开所有ToolStripMenuItem.Name = "展开所有ToolStripMenuItem";
            this.展开所有ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.展开所有ToolStripMenuItem.Text = "展开所有";
            this.展开所有ToolStripMenuItem.Click += new System.EventHandler(this.展开所有ToolStripMenuItem_Click);
            // 
            // 折叠所有ToolStripMenuItem
            // 
            this.折叠所有ToolStripMenuItem.Name = "折叠所有ToolStripMenuItem";
            this.折叠所有ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.折叠所有ToolStripMenuItem.Text = "折叠所有";
            this.折叠所有ToolStripMenuItem.Click += new System.EventHandler(this.折叠所有ToolStripMenuItem_Click);
            // 
            // imageList_Color
            // 
            this.imageList_Color.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Color.ImageStream")));
            this.imageList_Color.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Color.Images.SetKeyName(0, "thisnode.png");
            this.imageList_Color.Images.SetKeyName(1, "dir1.png");
            this.imageList_Color.Images.SetKeyName(2, "dir2.png");
            this.imageList_Color.Images.SetKeyName(3, "file1.png");
            this.imageList_Color.Images.SetKeyName(4, "file2.png");
            this.imageList_Color.Images.SetKeyName(5, "file3.png");
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "系统";
            // 
            // com_System
            // 
            this.com_System.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_System.FormattingEnabled = true;
            this.com_System.Location = new System.Drawing.Point(42, 3);
            this.com_System.Name = "com_System";
            this.com_System.Size = new System.Drawing.Size(106, 20);
            this.com_System.TabIndex = 6;
            this.com_System.SelectedIndexChanged += new System.EventHandler(this.com_System_SelectedIndexChanged);
            // 
            // btn_deleteLine
            // 
            this.btn_deleteLine.Location = new System.Drawing.Point(295, 32);
            this.btn_deleteLine.Name = "btn_deleteLine";
            this.btn_deleteLine.Size = new System.Drawing.Size(39, 23);
            this.btn_deleteLine.TabIndex = 13;
            this.btn_deleteLine.Text = "删除";
            this.btn_deleteLine.UseVisualStyleBackColor = true;
            this.btn_deleteLine.Click += new System.EventHandler(this.btn_deleteLine_Click);
            // 
            // btn_replenish
            // 
            this.btn_replenish.Location = new System.Drawing.Point(256, 32);
            this.btn_replenish.Name = "btn_replenish";
            this.btn_replenish.Size = new System.Drawing.Size(39, 23);
            this.btn_replenish.TabIndex = 12;
            this.btn_replenish.Text = "更正";
            this.btn_replenish.UseVisualStyleBackColor = true;
            this.btn_replenish.Click += new System.EventHandler(this.btn_refresh_Click);
            // 
            // btn_Calc
            // 
            this.btn_Calc.Location = new System.Drawing.Point(217, 32);
            this.btn_Calc.Name = "btn_Calc";
            this.btn_Calc.Size = new System.Drawing.Size(39, 23);
            this.btn_Calc.TabIndex = 11;
            this.btn_Calc.Text = "补充";
            this.btn_Calc.UseVisualStyleBackColor = true;
            this.btn_Calc.Click += new System.EventHandler(this.btn_replenish_Click);
            // 
            // bt_tools
            // 
            this.bt_tools.Location = new System.Drawing.Point(340, 32);
            this.bt_tools.Name = "bt_tools";
            this.bt_tools.Size = new System.Drawing.Size(51, 23);
            this.bt_tools.TabIndex = 14;
            this.bt_tools.Text = "工具箱";
            this.bt_tools.UseVisualStyleBackColor = true;
            this.bt_tools.Click += new System.EventHandler(this.bt_tools_Click);
            // 
            // btn_AddRow
            // 
            this.btn_AddRow.BackgroundImage = global::ALRELIN._0._1.Properties.Resources.AddRow;
            this.btn_AddRow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AddRow.ContextMenuStrip = this.contextMenuStrip_InsertLine;
            this.btn_AddRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.btn_AddRow.FlatAppearance.BorderSize = 0;
            this.btn_AddRow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_AddRow.Location = new System.Drawing.Point(8, 34);
            this.btn_AddRow.Name = "btn_AddRow";
            this.btn_AddRow.Size = new System.Drawing.Size(22, 22);
            this.btn_AddRow.TabIndex = 7;
            this.toolTip_InsertLine.SetToolTip(this.btn_AddRow, "插入行");
            this.btn_AddRow.UseVisualStyleBackColor = true;
            this.btn_AddRow.Click += new System.EventHandler(this.btn_AddRow_Click);
            // 
            // contextMenuStrip_InsertLine
            // 
            this.contextMenuStrip_InsertLine.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.插入行ToolStripMenuItem});
            this.contextMenuStrip_InsertLine.Name = "contextMenuStrip3";
            this.contextMenuStrip_InsertLine.Size = new System.Drawing.Size(113, 26);
            // 
            // 插入行ToolStripMenuItem
            // 
            this.插入行ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.插入1行ToolStripMenuItem,
            this.插入5行ToolStripMenuItem,
            this.插入10行ToolStripMenuItem});
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.插入行ToolStripMenuItem.Text = "插入行";
            // 
            // 插入1行ToolStripMenuItem
            // 
            this.插入1行ToolStripMenuItem.Name = "插入1行ToolStripMenuItem";
            this.插入1行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入1行ToolStripMenuItem.Tag = "Insert:1";
            this.插入1行ToolStripMenuItem.Text = "插入1行";
            // 
            // 插入5行ToolStripMenuItem
            // 
            this.插入5行ToolStripMenuItem.Name = "插入5行ToolStripMenuItem";
            this.插入5行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入5行ToolStripMenuItem.Tag = "Insert:5";
            this.插入5行ToolStripMenuItem.Text = "插入5行";
            // 
            // 插入10行ToolStripMenuItem
            // 
            this.插入10行ToolStripMenuItem.Name = "插入10行ToolStripMenuItem";
            this.插入10行ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.插入10行ToolStripMenuItem.Tag = "Insert:10";
            this.插入10行ToolStripMenuItem.Text = "插入10行";
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(178, 32);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(39, 23);
            this.button9.TabIndex = 10;
            this.button9.Text = "反查";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // ck_TopMost
            // 
            this.ck_TopMost.AutoSize = true;
            this.ck_TopMost.Location = new System.Drawing.Point(487, 8);
            this.ck_TopMost.Name = "ck_TopMost";
            this.ck_TopMost.Size = new System.Drawing.Size(48, 16);
            this.ck_TopMost.TabIndex = 6;
            this.ck_TopMost.Text = "置顶";
            this.ck_TopMost.UseVisualStyleBackColor = true;
            this.ck_TopMost.CheckedChanged += new System.EventHandler(this.ck_TopMost_CheckedChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownHeight = 420;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 245;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.IntegralHeight = false;
            this.comboBox1.Items.AddRange(new object[] {
            "一级配电部分",
            "柜↓沟↑箱",
            "柜↓沟→管↑箱",
            "柜↓沟→桥↓箱",
            "柜↓沟→桥→管↓箱",
            "柜↓沟→桥→井↑箱",
            "柜↓沟→桥→井→管↑箱",
            "柜↓沟→桥→井→桥↓箱",
            "柜↓沟→桥→井→桥→管↓箱",
            "一、二、三级配电部分",
            "箱↓管↑箱",
            "箱↓管↑泵(风机)",
            "箱↑管↓箱",
            "箱↑管↓风机(卷帘门)",
            "箱↑管→桥→管↓箱",
            "箱↑桥↓箱",
            "箱↑桥→管↓箱",
            "箱↑桥→管↓风机(卷帘门)",
            "箱↑桥→井↑箱",
            "箱↑桥→井→管↑箱",
            "箱↑桥→井→桥↓箱",
            "箱↑桥→井→桥→管↓箱",
            "照明配线部分",
            "箱↑管↓灯",
            "箱↑管↓灯↓开关",
            "箱↑管↓引导灯",
            "箱↓管↑插",
            "箱↑管↓插",
            "箱↑管→桥→管→灯",
            "箱↑桥→灯",
            "箱↑桥→管→灯",
            "箱↑桥→管→引导灯",
            "箱↑桥→管→灯↓开关",
            "箱↑桥→管↓插",
            "密集母线模板",
            "柜↑母线↓柜",
            "柜↑母线↑井",
            "柜↑母线→井↓柜",
            "--请选择模版--"});
            this.comboBox1.Location = new System.Drawing.Point(337, 6);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(138, 20);
            this.comboBox1.TabIndex = 5;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // bt_Save
            // 
            this.bt_Save.Location = new System.Drawing.Point(9, 7);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new System.Drawing.Size(61, 23);
            this.bt_Save.TabIndex = 1;
            this.bt_Save.Text = "数据同步";
            this.bt_Save.UseVisualStyleBackColor = true;
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            // 
            // btn_GetEleName
            // 
            this.btn_GetEleName.Location = new System.Drawing.Point(38, 32);
            this.btn_GetEleName.Name = "btn_GetEleName";
            this.btn_GetEleName.Size = new System.Drawing.Size(73, 23);
            this.btn_GetEleName.TabIndex = 8;
            this.btn_GetEleName.Text = "读取配电箱";
            this.btn_GetEleName.UseVisualStyleBackColor = true;
            this.btn_GetEleName.Click += new System.EventHandler(this.btn_GetEleName_Click);
            // 
            // btn_GetLoopName
            // 
            this.btn_GetLoopName.Location = new System.Drawing.Point(111, 32);
            this.btn_GetLoopName.Name = "btn_GetLoopName";
            this.btn_GetLoopName.Size = new System.Drawing.Size(61, 23);
            this.btn_GetLoopName.TabIndex = 9;
            this.btn_GetLoopName.Text = "读取回路";
            this.btn_GetLoopName.UseVisualStyleBackColor = true;
            this.btn_GetLoopName.Click += new System.EventHandler(this.btn_GetLoopName_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(76, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "倍数:";
            // 
            // txt_Multiple
            // 
            this.txt_Multiple.ContextMenuStrip = this.contextMenuStrip_Multiple;
            this.txt_Multiple.Location = new System.Drawing.Point(113, 6);
            this.txt_Multiple.Name = "txt_Multiple";
            this.txt_Multiple.Size = new System.Drawing.Size(53, 21);
            this.txt_Multiple.TabIndex = 2;
            this.txt_Multiple.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseClick);
            this.txt_Multiple.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Multiple_KeyDown);
            this.txt_Multiple.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txt_Multiple_MouseDoubleClick);
            // 
            // contextMenuStrip_Multiple
            // 
            this.contextMenuStrip_Multiple.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.倍数量长度F1ToolStripMenuItem,
            this.倍数点个数F2ToolStripMenuItem,
            this.倍数清空反查数据ToolStripMenuItem,
            this.倍数工具箱F6ToolStripMenuItem});
            this.contextMenuStrip_Multiple.Name = "contextMenuStrip_Multiple";
            this.contextMenuStrip_Multiple.Size = new System.Drawing.Size(149, 92);
            // 
            // 倍数量长度F1ToolStripMenuItem
            // 
            this.倍数量长度F1ToolStripMenuItem.Name = "倍数量长度F1ToolStripMenuItem";
            this.倍数量长度F1ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数量长度F1ToolStripMenuItem.Text = "量长度(F1)";
            this.倍数量长度F1ToolStripMenuItem.Click += new System.EventHandler(this.倍数量长度F1ToolStripMenuItem_Click);
            // 
            // 倍数点个数F2ToolStripMenuItem
            // 
            this.倍数点个数F2ToolStripMenuItem.Name = "倍数点个数F2ToolStripMenuItem";
            this.倍数点个数F2ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数点个数F2ToolStripMenuItem.Text = "点个数(F2)";
            this.倍数点个数F2ToolStripMenuItem.Click += new System.EventHandler(this.倍数点个数F2ToolStripMenuItem_Click);
            // 
            // 倍数清空反查数据ToolStripMenuItem
            // 
            this.倍数清空反查数据ToolStripMenuItem.Name = "倍数清空反查数据ToolStripMenuItem";
            this.倍数清空反查数据ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数清空反查数据ToolStripMenuItem.Text = "清空反查数据";
            this.倍数清空反查数据ToolStripMenuItem.Click += new System.EventHandler(this.倍数清空反查数据ToolStripMenuItem_Click);
            // 
            // 倍数工具箱F6ToolStripMenuItem
            // 
            this.倍数工具箱F6ToolStripMenuItem.Name = "倍数工具箱F6ToolStripMenuItem";
            this.倍数工具箱F6ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.倍数工具箱F6ToolStripMenuItem.Text = "工具箱(F6)";
            this.倍数工具箱F6ToolStripMenuItem.Click += new System.EventHandler(this.倍数工具箱F6ToolStripMenuItem_Click);
            // 
            // tx_PreData
            // 
            this.tx_PreData.Location = new System.Drawing.Point(289, 6);
            this.tx_PreData.Name = "tx_PreData";
            this.tx_PreData.Size = new System.Drawing.Size(41, 21);
            this.tx_PreData.TabIndex = 4;
            this.tx_PreData.TextChanged += new System.EventHandler(this.tx_PreData_TextChanged);
            this.tx_PreData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tx_KeyPress);
            // 
            // tx_Height
            // 
            this.tx_Height.Location = new System.Drawing.Point(205, 6);
            this.tx_Height.Name = "tx_Height";
            this.tx_Height.Size = new System.Drawing.Size(45, 21);
            this.tx_Height.TabIndex = 3;
            this.tx_Height.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tx_Height_MouseClick);
            this.tx_Height.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tx_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(259, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "预留";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(173, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "层高";
            // 
            // dgv_data
            // 
            this.dgv_data.AllowUserToAddRows = false;
            this.dgv_data.AllowUserToDeleteRows = false;
            this.dgv_data.AllowUserToOrderColumns = true;
            this.dgv_data.AllowUserToResizeRows = false;
            this.dgv_data.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_data.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_data.ContextMenuStrip = this.contextMenuStrip_DGV;
            this.dgv_data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_data.Location = new System.Drawing.Point(0, 0);
            this.dgv_data.Name = "dgv_data";
            this.dgv_data.RowHeadersWidth = 30;
            this.dgv_data.RowTemplate.Height = 23;
            this.dgv_data.Size = new System.Drawing.Size(584, 524);
            this.dgv_data.TabIndex = 0;
            this.dgv_data.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_data_CellBeginEdit);
            this.dgv_data.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellClick);
            this.dgv_data.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellDoubleClick);
            this.dgv_data.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_data_CellEndEdit);
            this.dgv_data.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_data_CellMouseDown);
            this.dgv_data.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_data_CellMouseUp);
            this.dgv_data.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_data_DataError);
            this.dgv_data.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgv_data_EditingControlShowing);
            this.dgv_data.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_Data_RowPostPaint);
            this.dgv_data.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgv_data_Scroll);
            this.dgv_data.SelectionChanged += new System.EventHandler(this.dgv_data_SelectionChanged);
            this.dgv_data.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_data_KeyDown);
            this.dgv_data.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgv_data_KeyPress);
            this.dgv_data.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgv_data_KeyUp);
            // 
            // contextMenuStrip_DGV
            // 
            this.contextMenuStrip_DGV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.电缆头重新计算ToolStripMenuItem,
            this.删除行ToolStripMenuItem,
            this.只计配管ToolStripMenuItem,
            this.只计配线ToolStripMenuItem,
            this.取消只记配管ToolStripMenuItem,
            this.此项不计ToolStripMenuItem,
            this.取消此项不计ToolStripMenuItem,
            this.开槽ToolStripMenuItem,
            this.toolStripMenuItem2,
            this.搜索ToolStripMenuItem1,
            this.端子接线ToolStripMenuItem,
            this.复制纯文本ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.修改查找关键字ToolStripMenuItem1,
            this.缩电缆头ToolStripMenuItem,
            this.电缆分接箱穿刺分支器ToolStripMenuItem,
            this.矿物电缆头ToolStripMenuItem1,
            this.控制电缆头ToolStripMenuItem,
            this.铝芯电缆头ToolStripMenuItem,
            this.密集母线ToolStripMenuItem,
            this.共箱母线ToolStripMenuItem1,
            this.带形母线ToolStripMenuItem,
            this.滑触线ToolStripMenuItem1,
            this.toolStripMenuItem1,
            this.替换模板ToolStripMenuItem,
            this.替换计算式ToolStripMenuItem,
            this.替换为上翻ToolStripMenuItem,
            this.替换为下翻ToolStripMenuItem,
            this.乘倍数ToolStripMenuItem});
            this.contextMenuStrip_DGV.Name = "contextMenuStrip2";
            this.contextMenuStrip_DGV.Size = new System.Drawing.Size(178, 594);
            // 
            // 电缆头重新计算ToolStripMenuItem
            // 
            this.电缆头重新计算ToolStripMenuItem.Name = "电缆头重新计算ToolStripMenuItem";
            this.电缆头重新计算ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.电缆头重新计算ToolStripMenuItem.Tag = "1";
            this.电缆头重新计算ToolStripMenuItem.Text = "电缆头重新计算";
            this.电缆头重新计算ToolStripMenuItem.Click += new System.EventHandler(this.电缆头重新计算ToolStripMenuItem_Click);
            // 
            // 删除行ToolStripMenuItem
            // 
            this.删除行ToolStripMenuItem.Name = "删除行ToolStripMenuItem";
            this.删除行ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.删除行ToolStripMenuItem.Text = "删除行";
            this.删除行ToolStripMenuItem.Click += new System.EventHandler(this.删除行ToolStripMenuItem_Click);
            // 
            // 只计配管ToolStripMenuItem
            // 
            this.只计配管ToolStripMenuItem.Name = "只计配管ToolStripMenuItem";
            this.只计配管ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.只计配管ToolStripMenuItem.Text = "只计配管";
            this.只计配管ToolStripMenuItem.Click += new System.EventHandler(this.只计配管ToolStripMenuItem_Click);
            // 
            // 只计配线ToolStripMenuItem
            // 
            this.只计配线ToolStripMenuItem.Name = "只计配线ToolStripMenuItem";
            this.只计配线ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.只计配线ToolStripMenuItem.Text = "只计配线";
            this.只计配线ToolStripMenuItem.Click += new System.EventHandler(this.只计配线ToolStripMenuItem_Click);
            // 
            // 取消只记配管ToolStripMenuItem
            // 
            this.取消只记配管ToolStripMenuItem.Name = "取消只记配管ToolStripMenuItem";
            this.取消只记配管ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.取消只记配管ToolStripMenuItem.Text = "取消只记配管/配线";
            this.取消只记配管ToolStripMenuItem.Click += new System.EventHandler(this.取消只计配管和配线ToolStripMenuItem_Click);
            // 
            // 此项不计ToolStripMenuItem
            // 
            this.此项不计ToolStripMenuItem.Name = "此项不计ToolStripMenuItem";
            this.此项不计ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.此项不计ToolStripMenuItem.Text = "此项不计";
            this.此项不计ToolStripMenuItem.Click += new System.EventHandler(this.此项不计ToolStripMenuItem_Click);
            // 
            // 取消此项不计ToolStripMenuItem
            // 
            this.取消此项不计ToolStripMenuItem.Name = "取消此项不计ToolStripMenuItem";
            this.取消此项不计ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.取消此项不计ToolStripMenuItem.Text = "取消此项不计";
            this.取消此项不计ToolStripMenuItem.Click += new System.EventHandler(this.取消此项不计ToolStripMenuItem_Click);
            // 
            // 开槽ToolStripMenuItem
            // 
            this.开槽ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.全开槽ToolStripMenuItem,
            this.半开槽ToolStripMenuItem,
            this.不计开槽ToolStripMenuItem});
            this.开槽ToolStripMenuItem.Name = "开槽ToolStripMenuItem";
            this.开槽ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.开槽ToolStripMenuItem.Text = "开槽";
            // 
            // 全开槽ToolStripMenuItem
            // 
            this.全开槽ToolStripMenuItem.Name = "全开槽ToolStripMenuItem";
            this.全开槽ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.全开槽ToolStripMenuItem.Text = "全开槽";
            this.全开槽ToolStripMenuItem.Click += new System.EventHandler(this.全开槽ToolStripMenuItem_Click);
            // 
            // 半开槽ToolStripMenuItem
            // 
            this.半开槽ToolStripMenuItem.Name = "半开槽ToolStripMenuItem";
            this.半开槽ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.半开槽ToolStripMenuItem.Text = "半开槽";
            this.半开槽ToolStripMenuItem.Click += new System.EventHandler(this.半开槽ToolStripMenuItem_Click);
            // 
            // 不计开槽ToolStripMenuItem
            // 
            this.不计开槽ToolStripMenuItem.Name = "不计开槽ToolStripMenuItem";
            this.不计开槽ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.不计开槽ToolStripMenuItem.Text = "不计开槽";
            this.不计开槽ToolStripMenuItem.Click += new System.EventHandler(this.不计开槽ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(174, 6);
            // 
            // 搜索ToolStripMenuItem1
            // 
            this.搜索ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.明配ToolStripMenuItem,
            this.吊顶内敷设ToolStripMenuItem,
            this.埋地敷设ToolStripMenuItem,
            this.钢结构配管ToolStripMenuItem,
            this.暗配ToolStripMenuItem});
            this.搜索ToolStripMenuItem1.Name = "搜索ToolStripMenuItem1";
            this.搜索ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.搜索ToolStripMenuItem1.Text = "配管形式";
            // 
            // 明配ToolStripMenuItem
            // 
            this.明配ToolStripMenuItem.Name = "明配ToolStripMenuItem";
            this.明配ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.明配ToolStripMenuItem.Tag = "2";
            this.明配ToolStripMenuItem.Text = "明配";
            this.明配ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 吊顶内敷设ToolStripMenuItem
            // 
            this.吊顶内敷设ToolStripMenuItem.Name = "吊顶内敷设ToolStripMenuItem";
            this.吊顶内敷设ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.吊顶内敷设ToolStripMenuItem.Tag = "2";
            this.吊顶内敷设ToolStripMenuItem.Text = "吊顶内敷设";
            this.吊顶内敷设ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 埋地敷设ToolStripMenuItem
            // 
            this.埋地敷设ToolStripMenuItem.Name = "埋地敷设ToolStripMenuItem";
            this.埋地敷设ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.埋地敷设ToolStripMenuItem.Tag = "2";
            this.埋地敷设ToolStripMenuItem.Text = "埋地敷设";
            this.埋地敷设ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 钢结构配管ToolStripMenuItem
            // 
            this.钢结构配管ToolStripMenuItem.Name = "钢结构配管ToolStripMenuItem";
            this.钢结构配管ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.钢结构配管ToolStripMenuItem.Tag = "2";
            this.钢结构配管ToolStripMenuItem.Text = "钢结构配管";
            this.钢结构配管ToolStripMenuItem.Click += new System.EventHandler(this.PipeSet_Click);
            // 
            // 暗配ToolStripMenuItem
            // 
            this.暗配ToolStripMenuItem.Name = "暗配ToolStripMenuItem";
            this.暗配ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.暗配ToolStripMenuItem.Text = "暗配";
            // 
            // 端子接线ToolStripMenuItem
            // 
            this.端子接线ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.压铜接线端子ToolStripMenuItem,
            this.焊铜接线端子ToolStripMenuItem,
            this.无端子外部接线ToolStripMenuItem,
            this.有端子外部接线ToolStripMenuItem});
            this.端子接线ToolStripMenuItem.Name = "端子接线ToolStripMenuItem";
            this.端子接线ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.端子接线ToolStripMenuItem.Tag = "端子接线";
            this.端子接线ToolStripMenuItem.Text = "端子接线";
            // 
            // 压铜接线端子ToolStripMenuItem
            // 
            this.压铜接线端子ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem25,
            this.mm2以内ToolStripMenuItem7,
            this.toolStripMenuItem28,
            this.toolStripMenuItem29,
            this.mm2以内ToolStripMenuItem8,
            this.mm2以内ToolStripMenuItem9,
            this.toolStripMenuItem30,
            this.mm2以内ToolStripMenuItem10,
            this.toolStripMenuItem31,
            this.toolStripMenuItem32,
            this.toolStripMenuItem33});
            this.压铜接线端子ToolStripMenuItem.Name = "压铜接线端子ToolStripMenuItem";
            this.压铜接线端子ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.压铜接线端子ToolStripMenuItem.Tag = "压铜接线端子";
            this.压铜接线端子ToolStripMenuItem.Text = "压铜接线端子";
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem25.Tag = "10";
            this.toolStripMenuItem25.Text = "10mm2以内";
            // 
            // mm2以内ToolStripMenuItem7
            // 
            this.mm2以内ToolStripMenuItem7.Name = "mm2以内ToolStripMenuItem7";
            this.mm2以内ToolStripMenuItem7.Size = new System.Drawing.Size(150, 22);
            this.mm2以内ToolStripMenuItem7.Tag = "16";
            this.mm2以内ToolStripMenuItem7.Text = "16mm2以内";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem28.Tag = "25";
            this.toolStripMenuItem28.Text = "25mm2以内";
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem29.Tag = "35";
            this.toolStripMenuItem29.Text = "35mm2以内";
            // 
            // mm2以内ToolStripMenuItem8
            // 
            this.mm2以内ToolStripMenuItem8.Name = "mm2以内ToolStripMenuItem8";
            this.mm2以内ToolStripMenuItem8.Size = new System.Drawing.Size(150, 22);
            this.mm2以内ToolStripMenuItem8.Tag = "50";
            this.mm2以内ToolStripMenuItem8.Text = "50mm2以内";
            // 
            // mm2以内ToolStripMenuItem9
            // 
            this.mm2以内ToolStripMenuItem9.Name = "mm2以内ToolStripMenuItem9";
            this.mm2以内ToolStripMenuItem9.Size = new System.Drawing.Size(150, 22);
            this.mm2以内ToolStripMenuItem9.Tag = "70";
            this.mm2以内ToolStripMenuItem9.Text = "70mm2以内";
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem30.Tag = "120";
            this.toolStripMenuItem30.Text = "120mm2以内";
            // 
            // mm2以内ToolStripMenuItem10
            // 
            this.mm2以内ToolStripMenuItem10.Name = "mm2以内ToolStripMenuItem10";
            this.mm2以内ToolStripMenuItem10.Size = new System.Drawing.Size(150, 22);
            this.mm2以内ToolStripMenuItem10.Tag = "185";
            this.mm2以内ToolStripMenuItem10.Text = "185mm2以内";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem31.Tag = "240";
            this.toolStripMenuItem31.Text = "240mm2以内";
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem32.Tag = "300";
            this.toolStripMenuItem32.Text = "300mm2以内";
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem33.Tag = "400";
            this.toolStripMenuItem33.Text = "400mm2以内";
            // 
            // 焊铜接线端子ToolStripMenuItem
            // 
            this.焊铜接线端子ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem27,
            this.toolStripMenuItem35,
            this.toolStripMenuItem36,
            this.toolStripMenuItem37,
            this.toolStripMenuItem38,
            this.toolStripMenuItem39,
            this.toolStripMenuItem40,
            this.toolStripMenuItem41,
            this.toolStripMenuItem42,
            this.toolStripMenuItem43,
            this.toolStripMenuItem44});
            this.焊铜接线端子ToolStripMenuItem.Name = "焊铜接线端子ToolStripMenuItem";
            this.焊铜接线端子ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.焊铜接线端子ToolStripMenuItem.Tag = "焊铜接线端子";
            this.焊铜接线端子ToolStripMenuItem.Text = "焊铜接线端子";
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem27.Tag = "10";
            this.toolStripMenuItem27.Text = "10mm2以内";
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem35.Tag = "16";
            this.toolStripMenuItem35.Text = "16mm2以内";
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem36.Tag = "25";
            this.toolStripMenuItem36.Text = "25mm2以内";
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            this.toolStripMenuItem37.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem37.Tag = "35";
            this.toolStripMenuItem37.Text = "35mm2以内";
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem38.Tag = "50";
            this.toolStripMenuItem38.Text = "50mm2以内";
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem39.Tag = "70";
            this.toolStripMenuItem39.Text = "70mm2以内";
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem40.Tag = "120";
            this.toolStripMenuItem40.Text = "120mm2以内";
            // 
            // toolStripMenuItem41
            // 
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem41.Tag = "185";
            this.toolStripMenuItem41.Text = "185mm2以内";
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            this.toolStripMenuItem42.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem42.Tag = "240";
            this.toolStripMenuItem42.Text = "240mm2以内";
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem43.Tag = "300";
            this.toolStripMenuItem43.Text = "300mm2以内";
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItem44.Tag = "400";
            this.toolStripMenuItem44.Text = "400mm2以内";
            // 
            // 无端子外部接线ToolStripMenuItem
            // 
            this.无端子外部接线ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem23,
            this.toolStripMenuItem16});
            this.无端子外部接线ToolStripMenuItem.Name = "无端子外部接线ToolStripMenuItem";
            this.无端子外部接线ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.无端子外部接线ToolStripMenuItem.Tag = "无端子外部接线";
            this.无端子外部接线ToolStripMenuItem.Text = "无端子外部接线";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(146, 22);
            this.toolStripMenuItem23.Tag = "2.5";
            this.toolStripMenuItem23.Text = "2.5mm2以内";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(146, 22);
            this.toolStripMenuItem16.Tag = "6";
            this.toolStripMenuItem16.Text = "6mm2以内";
            // 
            // 有端子外部接线ToolStripMenuItem
            // 
            this.有端子外部接线ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem26,
            this.toolStripMenuItem24});
            this.有端子外部接线ToolStripMenuItem.Name = "有端子外部接线ToolStripMenuItem";
            this.有端子外部接线ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.有端子外部接线ToolStripMenuItem.Tag = "有端子外部接线";
            this.有端子外部接线ToolStripMenuItem.Text = "有端子外部接线";
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(146, 22);
            this.toolStripMenuItem26.Tag = "2.5";
            this.toolStripMenuItem26.Text = "2.5mm2以内";
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(146, 22);
            this.toolStripMenuItem24.Tag = "6";
            this.toolStripMenuItem24.Text = "6mm2以内";
            // 
            // 复制纯文本ToolStripMenuItem
            // 
            this.复制纯文本ToolStripMenuItem.Name = "复制纯文本ToolStripMenuItem";
            this.复制纯文本ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.复制纯文本ToolStripMenuItem.Text = "复制纯文本";
            this.复制纯文本ToolStripMenuItem.Click += new System.EventHandler(this.复制纯文本ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(174, 6);
            this.toolStripMenuItem4.Visible = false;
            // 
            // 修改查找关键字ToolStripMenuItem1
            // 
            this.修改查找关键字ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.终端头ToolStripMenuItem,
            this.终端头3芯ToolStripMenuItem,
            this.终端头45芯ToolStripMenuItem,
            this.中间头ToolStripMenuItem,
            this.中间头3芯ToolStripMenuItem,
            this.中间头45芯ToolStripMenuItem});
            this.修改查找关键字ToolStripMenuItem1.Name = "修改查找关键字ToolStripMenuItem1";
            this.修改查找关键字ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.修改查找关键字ToolStripMenuItem1.Tag = "普通电缆头";
            this.修改查找关键字ToolStripMenuItem1.Text = "普通电缆头";
            this.修改查找关键字ToolStripMenuItem1.Visible = false;
            // 
            // 终端头ToolStripMenuItem
            // 
            this.终端头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem41,
            this.mM2以内ToolStripMenuItem42,
            this.mM2以内ToolStripMenuItem43,
            this.mM2以内ToolStripMenuItem44,
            this.mM2以内ToolStripMenuItem45,
            this.mM2以内ToolStripMenuItem46,
            this.mM2以内ToolStripMenuItem47});
            this.终端头ToolStripMenuItem.Name = "终端头ToolStripMenuItem";
            this.终端头ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.终端头ToolStripMenuItem.Tag = "2";
            this.终端头ToolStripMenuItem.Text = "终端头1~2芯";
            // 
            // mM2以内ToolStripMenuItem41
            // 
            this.mM2以内ToolStripMenuItem41.Name = "mM2以内ToolStripMenuItem41";
            this.mM2以内ToolStripMenuItem41.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem41.Tag = "10";
            this.mM2以内ToolStripMenuItem41.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem42
            // 
            this.mM2以内ToolStripMenuItem42.Name = "mM2以内ToolStripMenuItem42";
            this.mM2以内ToolStripMenuItem42.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem42.Tag = "25";
            this.mM2以内ToolStripMenuItem42.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem43
            // 
            this.mM2以内ToolStripMenuItem43.Name = "mM2以内ToolStripMenuItem43";
            this.mM2以内ToolStripMenuItem43.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem43.Tag = "35";
            this.mM2以内ToolStripMenuItem43.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem44
            // 
            this.mM2以内ToolStripMenuItem44.Name = "mM2以内ToolStripMenuItem44";
            this.mM2以内ToolStripMenuItem44.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem44.Tag = "120";
            this.mM2以内ToolStripMenuItem44.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem45
            // 
            this.mM2以内ToolStripMenuItem45.Name = "mM2以内ToolStripMenuItem45";
            this.mM2以内ToolStripMenuItem45.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem45.Tag = "240";
            this.mM2以内ToolStripMenuItem45.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem46
            // 
            this.mM2以内ToolStripMenuItem46.Name = "mM2以内ToolStripMenuItem46";
            this.mM2以内ToolStripMenuItem46.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem46.Tag = "300";
            this.mM2以内ToolStripMenuItem46.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem47
            // 
            this.mM2以内ToolStripMenuItem47.Name = "mM2以内ToolStripMenuItem47";
            this.mM2以内ToolStripMenuItem47.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem47.Tag = "400";
            this.mM2以内ToolStripMenuItem47.Text = "400mm2以内";
            // 
            // 终端头3芯ToolStripMenuItem
            // 
            this.终端头3芯ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem48,
            this.mM2以内ToolStripMenuItem49,
            this.mM2以内ToolStripMenuItem50,
            this.mM2以内ToolStripMenuItem51,
            this.mM2以内ToolStripMenuItem52,
            this.mM2以内ToolStripMenuItem53,
            this.mM2以内ToolStripMenuItem54});
            this.终端头3芯ToolStripMenuItem.Name = "终端头3芯ToolStripMenuItem";
            this.终端头3芯ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.终端头3芯ToolStripMenuItem.Tag = "3";
            this.终端头3芯ToolStripMenuItem.Text = "终端头3芯";
            // 
            // mM2以内ToolStripMenuItem48
            // 
            this.mM2以内ToolStripMenuItem48.Name = "mM2以内ToolStripMenuItem48";
            this.mM2以内ToolStripMenuItem48.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem48.Tag = "10";
            this.mM2以内ToolStripMenuItem48.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem49
            // 
            this.mM2以内ToolStripMenuItem49.Name = "mM2以内ToolStripMenuItem49";
            this.mM2以内ToolStripMenuItem49.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem49.Tag = "25";
            this.mM2以内ToolStripMenuItem49.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem50
            // 
            this.mM2以内ToolStripMenuItem50.Name = "mM2以内ToolStripMenuItem50";
            this.mM2以内ToolStripMenuItem50.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem50.Tag = "35";
            this.mM2以内ToolStripMenuItem50.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem51
            // 
            this.mM2以内ToolStripMenuItem51.Name = "mM2以内ToolStripMenuItem51";
            this.mM2以内ToolStripMenuItem51.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem51.Tag = "120";
            this.mM2以内ToolStripMenuItem51.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem52
            // 
            this.mM2以内ToolStripMenuItem52.Name = "mM2以内ToolStripMenuItem52";
            this.mM2以内ToolStripMenuItem52.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem52.Tag = "240";
            this.mM2以内ToolStripMenuItem52.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem53
            // 
            this.mM2以内ToolStripMenuItem53.Name = "mM2以内ToolStripMenuItem53";
            this.mM2以内ToolStripMenuItem53.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem53.Tag = "300";
            this.mM2以内ToolStripMenuItem53.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem54
            // 
            this.mM2以内ToolStripMenuItem54.Name = "mM2以内ToolStripMenuItem54";
            this.mM2以内ToolStripMenuItem54.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem54.Tag = "400";
            this.mM2以内ToolStripMenuItem54.Text = "400mm2以内";
            // 
            // 终端头45芯ToolStripMenuItem
            // 
            this.终端头45芯ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem55,
            this.mM2以内ToolStripMenuItem56,
            this.mM2以内ToolStripMenuItem57,
            this.mM2以内ToolStripMenuItem58,
            this.mM2以内ToolStripMenuItem59,
            this.mM2以内ToolStripMenuItem60,
            this.mM2以内ToolStripMenuItem61});
            this.终端头45芯ToolStripMenuItem.Name = "终端头45芯ToolStripMenuItem";
            this.终端头45芯ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.终端头45芯ToolStripMenuItem.Tag = "5";
            this.终端头45芯ToolStripMenuItem.Text = "终端头4~5芯";
            // 
            // mM2以内ToolStripMenuItem55
            // 
            this.mM2以内ToolStripMenuItem55.Name = "mM2以内ToolStripMenuItem55";
            this.mM2以内ToolStripMenuItem55.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem55.Tag = "10";
            this.mM2以内ToolStripMenuItem55.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem56
            // 
            this.mM2以内ToolStripMenuItem56.Name = "mM2以内ToolStripMenuItem56";
            this.mM2以内ToolStripMenuItem56.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem56.Tag = "25";
            this.mM2以内ToolStripMenuItem56.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem57
            // 
            this.mM2以内ToolStripMenuItem57.Name = "mM2以内ToolStripMenuItem57";
            this.mM2以内ToolStripMenuItem57.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem57.Tag = "35";
            this.mM2以内ToolStripMenuItem57.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem58
            // 
            this.mM2以内ToolStripMenuItem58.Name = "mM2以内ToolStripMenuItem58";
            this.mM2以内ToolStripMenuItem58.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem58.Tag = "120";
            this.mM2以内ToolStripMenuItem58.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem59
            // 
            this.mM2以内ToolStripMenuItem59.Name = "mM2以内ToolStripMenuItem59";
            this.mM2以内ToolStripMenuItem59.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem59.Tag = "240";
            this.mM2以内ToolStripMenuItem59.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem60
            // 
            this.mM2以内ToolStripMenuItem60.Name = "mM2以内ToolStripMenuItem60";
            this.mM2以内ToolStripMenuItem60.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem60.Tag = "300";
            this.mM2以内ToolStripMenuItem60.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem61
            // 
            this.mM2以内ToolStripMenuItem61.Name = "mM2以内ToolStripMenuItem61";
            this.mM2以内ToolStripMenuItem61.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem61.Tag = "400";
            this.mM2以内ToolStripMenuItem61.Text = "400mm2以内";
            // 
            // 中间头ToolStripMenuItem
            // 
            this.中间头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem62,
            this.mM2以内ToolStripMenuItem63,
            this.mM2以内ToolStripMenuItem64,
            this.mM2以内ToolStripMenuItem65,
            this.mM2以内ToolStripMenuItem66,
            this.mM2以内ToolStripMenuItem67,
            this.mM2以内ToolStripMenuItem68});
            this.中间头ToolStripMenuItem.Name = "中间头ToolStripMenuItem";
            this.中间头ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.中间头ToolStripMenuItem.Tag = "2";
            this.中间头ToolStripMenuItem.Text = "中间头1~2芯";
            // 
            // mM2以内ToolStripMenuItem62
            // 
            this.mM2以内ToolStripMenuItem62.Name = "mM2以内ToolStripMenuItem62";
            this.mM2以内ToolStripMenuItem62.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem62.Tag = "10";
            this.mM2以内ToolStripMenuItem62.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem63
            // 
            this.mM2以内ToolStripMenuItem63.Name = "mM2以内ToolStripMenuItem63";
            this.mM2以内ToolStripMenuItem63.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem63.Tag = "25";
            this.mM2以内ToolStripMenuItem63.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem64
            // 
            this.mM2以内ToolStripMenuItem64.Name = "mM2以内ToolStripMenuItem64";
            this.mM2以内ToolStripMenuItem64.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem64.Tag = "35";
            this.mM2以内ToolStripMenuItem64.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem65
            // 
            this.mM2以内ToolStripMenuItem65.Name = "mM2以内ToolStripMenuItem65";
            this.mM2以内ToolStripMenuItem65.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem65.Tag = "120";
            this.mM2以内ToolStripMenuItem65.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem66
            // 
            this.mM2以内ToolStripMenuItem66.Name = "mM2以内ToolStripMenuItem66";
            this.mM2以内ToolStripMenuItem66.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem66.Tag = "240";
            this.mM2以内ToolStripMenuItem66.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem67
            // 
            this.mM2以内ToolStripMenuItem67.Name = "mM2以内ToolStripMenuItem67";
            this.mM2以内ToolStripMenuItem67.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem67.Tag = "300";
            this.mM2以内ToolStripMenuItem67.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem68
            // 
            this.mM2以内ToolStripMenuItem68.Name = "mM2以内ToolStripMenuItem68";
            this.mM2以内ToolStripMenuItem68.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem68.Tag = "400";
            this.mM2以内ToolStripMenuItem68.Text = "400mm2以内";
            // 
            // 中间头3芯ToolStripMenuItem
            // 
            this.中间头3芯ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem69,
            this.mM2以内ToolStripMenuItem70,
            this.mM2以内ToolStripMenuItem71,
            this.mM2以内ToolStripMenuItem72,
            this.mM2以内ToolStripMenuItem73,
            this.mM2以内ToolStripMenuItem74,
            this.mM2以内ToolStripMenuItem75});
            this.中间头3芯ToolStripMenuItem.Name = "中间头3芯ToolStripMenuItem";
            this.中间头3芯ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.中间头3芯ToolStripMenuItem.Tag = "3";
            this.中间头3芯ToolStripMenuItem.Text = "中间头3芯";
            // 
            // mM2以内ToolStripMenuItem69
            // 
            this.mM2以内ToolStripMenuItem69.Name = "mM2以内ToolStripMenuItem69";
            this.mM2以内ToolStripMenuItem69.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem69.Tag = "10";
            this.mM2以内ToolStripMenuItem69.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem70
            // 
            this.mM2以内ToolStripMenuItem70.Name = "mM2以内ToolStripMenuItem70";
            this.mM2以内ToolStripMenuItem70.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem70.Tag = "25";
            this.mM2以内ToolStripMenuItem70.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem71
            // 
            this.mM2以内ToolStripMenuItem71.Name = "mM2以内ToolStripMenuItem71";
            this.mM2以内ToolStripMenuItem71.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem71.Tag = "35";
            this.mM2以内ToolStripMenuItem71.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem72
            // 
            this.mM2以内ToolStripMenuItem72.Name = "mM2以内ToolStripMenuItem72";
            this.mM2以内ToolStripMenuItem72.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem72.Tag = "120";
            this.mM2以内ToolStripMenuItem72.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem73
            // 
            this.mM2以内ToolStripMenuItem73.Name = "mM2以内ToolStripMenuItem73";
            this.mM2以内ToolStripMenuItem73.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem73.Tag = "240";
            this.mM2以内ToolStripMenuItem73.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem74
            // 
            this.mM2以内ToolStripMenuItem74.Name = "mM2以内ToolStripMenuItem74";
            this.mM2以内ToolStripMenuItem74.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem74.Tag = "300";
            this.mM2以内ToolStripMenuItem74.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem75
            // 
            this.mM2以内ToolStripMenuItem75.Name = "mM2以内ToolStripMenuItem75";
            this.mM2以内ToolStripMenuItem75.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem75.Tag = "400";
            this.mM2以内ToolStripMenuItem75.Text = "400mm2以内";
            // 
            // 中间头45芯ToolStripMenuItem
            // 
            this.中间头45芯ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem76,
            this.mM2以内ToolStripMenuItem77,
            this.mM2以内ToolStripMenuItem78,
            this.mM2以内ToolStripMenuItem79,
            this.mM2以内ToolStripMenuItem80,
            this.mM2以内ToolStripMenuItem81,
            this.mM2以内ToolStripMenuItem82});
            this.中间头45芯ToolStripMenuItem.Name = "中间头45芯ToolStripMenuItem";
            this.中间头45芯ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.中间头45芯ToolStripMenuItem.Tag = "5";
            this.中间头45芯ToolStripMenuItem.Text = "中间头4~5芯";
            // 
            // mM2以内ToolStripMenuItem76
            // 
            this.mM2以内ToolStripMenuItem76.Name = "mM2以内ToolStripMenuItem76";
            this.mM2以内ToolStripMenuItem76.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem76.Tag = "10";
            this.mM2以内ToolStripMenuItem76.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem77
            // 
            this.mM2以内ToolStripMenuItem77.Name = "mM2以内ToolStripMenuItem77";
            this.mM2以内ToolStripMenuItem77.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem77.Tag = "25";
            this.mM2以内ToolStripMenuItem77.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem78
            // 
            this.mM2以内ToolStripMenuItem78.Name = "mM2以内ToolStripMenuItem78";
            this.mM2以内ToolStripMenuItem78.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem78.Tag = "35";
            this.mM2以内ToolStripMenuItem78.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem79
            // 
            this.mM2以内ToolStripMenuItem79.Name = "mM2以内ToolStripMenuItem79";
            this.mM2以内ToolStripMenuItem79.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem79.Tag = "120";
            this.mM2以内ToolStripMenuItem79.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem80
            // 
            this.mM2以内ToolStripMenuItem80.Name = "mM2以内ToolStripMenuItem80";
            this.mM2以内ToolStripMenuItem80.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem80.Tag = "240";
            this.mM2以内ToolStripMenuItem80.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem81
            // 
            this.mM2以内ToolStripMenuItem81.Name = "mM2以内ToolStripMenuItem81";
            this.mM2以内ToolStripMenuItem81.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem81.Tag = "300";
            this.mM2以内ToolStripMenuItem81.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem82
            // 
            this.mM2以内ToolStripMenuItem82.Name = "mM2以内ToolStripMenuItem82";
            this.mM2以内ToolStripMenuItem82.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem82.Tag = "400";
            this.mM2以内ToolStripMenuItem82.Text = "400mm2以内";
            // 
            // 缩电缆头ToolStripMenuItem
            // 
            this.缩电缆头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.终端头ToolStripMenuItem1,
            this.终端头3芯ToolStripMenuItem1,
            this.终端头45芯ToolStripMenuItem1,
            this.中间头ToolStripMenuItem1,
            this.中间头3芯ToolStripMenuItem1,
            this.中间头45芯ToolStripMenuItem1});
            this.缩电缆头ToolStripMenuItem.Name = "缩电缆头ToolStripMenuItem";
            this.缩电缆头ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.缩电缆头ToolStripMenuItem.Tag = "热缩电缆头";
            this.缩电缆头ToolStripMenuItem.Text = "热缩电缆头";
            this.缩电缆头ToolStripMenuItem.Visible = false;
            // 
            // 终端头ToolStripMenuItem1
            // 
            this.终端头ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem,
            this.mM2以内ToolStripMenuItem1,
            this.mM2以内ToolStripMenuItem2,
            this.mM2以内ToolStripMenuItem3,
            this.mM2以内ToolStripMenuItem4,
            this.mM2以内ToolStripMenuItem5,
            this.mM2以内ToolStripMenuItem6});
            this.终端头ToolStripMenuItem1.Name = "终端头ToolStripMenuItem1";
            this.终端头ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.终端头ToolStripMenuItem1.Tag = "2";
            this.终端头ToolStripMenuItem1.Text = "终端头1~2芯";
            // 
            // mM2以内ToolStripMenuItem
            // 
            this.mM2以内ToolStripMenuItem.Name = "mM2以内ToolStripMenuItem";
            this.mM2以内ToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem.Tag = "10";
            this.mM2以内ToolStripMenuItem.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem1
            // 
            this.mM2以内ToolStripMenuItem1.Name = "mM2以内ToolStripMenuItem1";
            this.mM2以内ToolStripMenuItem1.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem1.Tag = "25";
            this.mM2以内ToolStripMenuItem1.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem2
            // 
            this.mM2以内ToolStripMenuItem2.Name = "mM2以内ToolStripMenuItem2";
            this.mM2以内ToolStripMenuItem2.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem2.Tag = "35";
            this.mM2以内ToolStripMenuItem2.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem3
            // 
            this.mM2以内ToolStripMenuItem3.Name = "mM2以内ToolStripMenuItem3";
            this.mM2以内ToolStripMenuItem3.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem3.Tag = "120";
            this.mM2以内ToolStripMenuItem3.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem4
            // 
            this.mM2以内ToolStripMenuItem4.Name = "mM2以内ToolStripMenuItem4";
            this.mM2以内ToolStripMenuItem4.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem4.Tag = "240";
            this.mM2以内ToolStripMenuItem4.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem5
            // 
            this.mM2以内ToolStripMenuItem5.Name = "mM2以内ToolStripMenuItem5";
            this.mM2以内ToolStripMenuItem5.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem5.Tag = "300";
            this.mM2以内ToolStripMenuItem5.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem6
            // 
            this.mM2以内ToolStripMenuItem6.Name = "mM2以内ToolStripMenuItem6";
            this.mM2以内ToolStripMenuItem6.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem6.Tag = "400";
            this.mM2以内ToolStripMenuItem6.Text = "400mm2以内";
            // 
            // 终端头3芯ToolStripMenuItem1
            // 
            this.终端头3芯ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem83,
            this.mM2以内ToolStripMenuItem84,
            this.mM2以内ToolStripMenuItem85,
            this.mM2以内ToolStripMenuItem86,
            this.mM2以内ToolStripMenuItem87,
            this.mM2以内ToolStripMenuItem88,
            this.mM2以内ToolStripMenuItem89});
            this.终端头3芯ToolStripMenuItem1.Name = "终端头3芯ToolStripMenuItem1";
            this.终端头3芯ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.终端头3芯ToolStripMenuItem1.Tag = "3";
            this.终端头3芯ToolStripMenuItem1.Text = "终端头3芯";
            // 
            // mM2以内ToolStripMenuItem83
            // 
            this.mM2以内ToolStripMenuItem83.Name = "mM2以内ToolStripMenuItem83";
            this.mM2以内ToolStripMenuItem83.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem83.Tag = "10";
            this.mM2以内ToolStripMenuItem83.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem84
            // 
            this.mM2以内ToolStripMenuItem84.Name = "mM2以内ToolStripMenuItem84";
            this.mM2以内ToolStripMenuItem84.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem84.Tag = "25";
            this.mM2以内ToolStripMenuItem84.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem85
            // 
            this.mM2以内ToolStripMenuItem85.Name = "mM2以内ToolStripMenuItem85";
            this.mM2以内ToolStripMenuItem85.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem85.Tag = "35";
            this.mM2以内ToolStripMenuItem85.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem86
            // 
            this.mM2以内ToolStripMenuItem86.Name = "mM2以内ToolStripMenuItem86";
            this.mM2以内ToolStripMenuItem86.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem86.Tag = "120";
            this.mM2以内ToolStripMenuItem86.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem87
            // 
            this.mM2以内ToolStripMenuItem87.Name = "mM2以内ToolStripMenuItem87";
            this.mM2以内ToolStripMenuItem87.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem87.Tag = "240";
            this.mM2以内ToolStripMenuItem87.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem88
            // 
            this.mM2以内ToolStripMenuItem88.Name = "mM2以内ToolStripMenuItem88";
            this.mM2以内ToolStripMenuItem88.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem88.Tag = "300";
            this.mM2以内ToolStripMenuItem88.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem89
            // 
            this.mM2以内ToolStripMenuItem89.Name = "mM2以内ToolStripMenuItem89";
            this.mM2以内ToolStripMenuItem89.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem89.Tag = "400";
            this.mM2以内ToolStripMenuItem89.Text = "400mm2以内";
            // 
            // 终端头45芯ToolStripMenuItem1
            // 
            this.终端头45芯ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem90,
            this.mM2以内ToolStripMenuItem91,
            this.mM2以内ToolStripMenuItem92,
            this.mM2以内ToolStripMenuItem93,
            this.mM2以内ToolStripMenuItem94,
            this.mM2以内ToolStripMenuItem95,
            this.mM2以内ToolStripMenuItem96});
            this.终端头45芯ToolStripMenuItem1.Name = "终端头45芯ToolStripMenuItem1";
            this.终端头45芯ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.终端头45芯ToolStripMenuItem1.Tag = "5";
            this.终端头45芯ToolStripMenuItem1.Text = "终端头4~5芯";
            // 
            // mM2以内ToolStripMenuItem90
            // 
            this.mM2以内ToolStripMenuItem90.Name = "mM2以内ToolStripMenuItem90";
            this.mM2以内ToolStripMenuItem90.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem90.Tag = "10";
            this.mM2以内ToolStripMenuItem90.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem91
            // 
            this.mM2以内ToolStripMenuItem91.Name = "mM2以内ToolStripMenuItem91";
            this.mM2以内ToolStripMenuItem91.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem91.Tag = "25";
            this.mM2以内ToolStripMenuItem91.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem92
            // 
            this.mM2以内ToolStripMenuItem92.Name = "mM2以内ToolStripMenuItem92";
            this.mM2以内ToolStripMenuItem92.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem92.Tag = "35";
            this.mM2以内ToolStripMenuItem92.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem93
            // 
            this.mM2以内ToolStripMenuItem93.Name = "mM2以内ToolStripMenuItem93";
            this.mM2以内ToolStripMenuItem93.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem93.Tag = "120";
            this.mM2以内ToolStripMenuItem93.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem94
            // 
            this.mM2以内ToolStripMenuItem94.Name = "mM2以内ToolStripMenuItem94";
            this.mM2以内ToolStripMenuItem94.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem94.Tag = "240";
            this.mM2以内ToolStripMenuItem94.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem95
            // 
            this.mM2以内ToolStripMenuItem95.Name = "mM2以内ToolStripMenuItem95";
            this.mM2以内ToolStripMenuItem95.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem95.Tag = "300";
            this.mM2以内ToolStripMenuItem95.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem96
            // 
            this.mM2以内ToolStripMenuItem96.Name = "mM2以内ToolStripMenuItem96";
            this.mM2以内ToolStripMenuItem96.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem96.Tag = "400";
            this.mM2以内ToolStripMenuItem96.Text = "400mm2以内";
            // 
            // 中间头ToolStripMenuItem1
            // 
            this.中间头ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem97,
            this.mM2以内ToolStripMenuItem98,
            this.mM2以内ToolStripMenuItem99,
            this.mM2以内ToolStripMenuItem100,
            this.mM2以内ToolStripMenuItem101,
            this.mM2以内ToolStripMenuItem102,
            this.mM2以内ToolStripMenuItem103});
            this.中间头ToolStripMenuItem1.Name = "中间头ToolStripMenuItem1";
            this.中间头ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.中间头ToolStripMenuItem1.Tag = "2";
            this.中间头ToolStripMenuItem1.Text = "中间头1~2芯";
            // 
            // mM2以内ToolStripMenuItem97
            // 
            this.mM2以内ToolStripMenuItem97.Name = "mM2以内ToolStripMenuItem97";
            this.mM2以内ToolStripMenuItem97.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem97.Tag = "10";
            this.mM2以内ToolStripMenuItem97.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem98
            // 
            this.mM2以内ToolStripMenuItem98.Name = "mM2以内ToolStripMenuItem98";
            this.mM2以内ToolStripMenuItem98.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem98.Tag = "25";
            this.mM2以内ToolStripMenuItem98.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem99
            // 
            this.mM2以内ToolStripMenuItem99.Name = "mM2以内ToolStripMenuItem99";
            this.mM2以内ToolStripMenuItem99.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem99.Tag = "35";
            this.mM2以内ToolStripMenuItem99.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem100
            // 
            this.mM2以内ToolStripMenuItem100.Name = "mM2以内ToolStripMenuItem100";
            this.mM2以内ToolStripMenuItem100.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem100.Tag = "120";
            this.mM2以内ToolStripMenuItem100.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem101
            // 
            this.mM2以内ToolStripMenuItem101.Name = "mM2以内ToolStripMenuItem101";
            this.mM2以内ToolStripMenuItem101.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem101.Tag = "240";
            this.mM2以内ToolStripMenuItem101.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem102
            // 
            this.mM2以内ToolStripMenuItem102.Name = "mM2以内ToolStripMenuItem102";
            this.mM2以内ToolStripMenuItem102.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem102.Tag = "300";
            this.mM2以内ToolStripMenuItem102.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem103
            // 
            this.mM2以内ToolStripMenuItem103.Name = "mM2以内ToolStripMenuItem103";
            this.mM2以内ToolStripMenuItem103.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem103.Tag = "400";
            this.mM2以内ToolStripMenuItem103.Text = "400mm2以内";
            // 
            // 中间头3芯ToolStripMenuItem1
            // 
            this.中间头3芯ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem104,
            this.mM2以内ToolStripMenuItem105,
            this.mM2以内ToolStripMenuItem106,
            this.mM2以内ToolStripMenuItem107,
            this.mM2以内ToolStripMenuItem108,
            this.mM2以内ToolStripMenuItem109,
            this.mM2以内ToolStripMenuItem110});
            this.中间头3芯ToolStripMenuItem1.Name = "中间头3芯ToolStripMenuItem1";
            this.中间头3芯ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.中间头3芯ToolStripMenuItem1.Tag = "3";
            this.中间头3芯ToolStripMenuItem1.Text = "中间头3芯";
            // 
            // mM2以内ToolStripMenuItem104
            // 
            this.mM2以内ToolStripMenuItem104.Name = "mM2以内ToolStripMenuItem104";
            this.mM2以内ToolStripMenuItem104.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem104.Tag = "10";
            this.mM2以内ToolStripMenuItem104.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem105
            // 
            this.mM2以内ToolStripMenuItem105.Name = "mM2以内ToolStripMenuItem105";
            this.mM2以内ToolStripMenuItem105.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem105.Tag = "25";
            this.mM2以内ToolStripMenuItem105.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem106
            // 
            this.mM2以内ToolStripMenuItem106.Name = "mM2以内ToolStripMenuItem106";
            this.mM2以内ToolStripMenuItem106.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem106.Tag = "35";
            this.mM2以内ToolStripMenuItem106.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem107
            // 
            this.mM2以内ToolStripMenuItem107.Name = "mM2以内ToolStripMenuItem107";
            this.mM2以内ToolStripMenuItem107.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem107.Tag = "120";
            this.mM2以内ToolStripMenuItem107.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem108
            // 
            this.mM2以内ToolStripMenuItem108.Name = "mM2以内ToolStripMenuItem108";
            this.mM2以内ToolStripMenuItem108.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem108.Tag = "240";
            this.mM2以内ToolStripMenuItem108.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem109
            // 
            this.mM2以内ToolStripMenuItem109.Name = "mM2以内ToolStripMenuItem109";
            this.mM2以内ToolStripMenuItem109.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem109.Tag = "300";
            this.mM2以内ToolStripMenuItem109.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem110
            // 
            this.mM2以内ToolStripMenuItem110.Name = "mM2以内ToolStripMenuItem110";
            this.mM2以内ToolStripMenuItem110.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem110.Tag = "400";
            this.mM2以内ToolStripMenuItem110.Text = "400mm2以内";
            // 
            // 中间头45芯ToolStripMenuItem1
            // 
            this.中间头45芯ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem111,
            this.mM2以内ToolStripMenuItem112,
            this.mM2以内ToolStripMenuItem113,
            this.mM2以内ToolStripMenuItem114,
            this.mM2以内ToolStripMenuItem115,
            this.mM2以内ToolStripMenuItem116,
            this.mM2以内ToolStripMenuItem117});
            this.中间头45芯ToolStripMenuItem1.Name = "中间头45芯ToolStripMenuItem1";
            this.中间头45芯ToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.中间头45芯ToolStripMenuItem1.Tag = "5";
            this.中间头45芯ToolStripMenuItem1.Text = "中间头4~5芯";
            // 
            // mM2以内ToolStripMenuItem111
            // 
            this.mM2以内ToolStripMenuItem111.Name = "mM2以内ToolStripMenuItem111";
            this.mM2以内ToolStripMenuItem111.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem111.Tag = "10";
            this.mM2以内ToolStripMenuItem111.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem112
            // 
            this.mM2以内ToolStripMenuItem112.Name = "mM2以内ToolStripMenuItem112";
            this.mM2以内ToolStripMenuItem112.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem112.Tag = "25";
            this.mM2以内ToolStripMenuItem112.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem113
            // 
            this.mM2以内ToolStripMenuItem113.Name = "mM2以内ToolStripMenuItem113";
            this.mM2以内ToolStripMenuItem113.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem113.Tag = "35";
            this.mM2以内ToolStripMenuItem113.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem114
            // 
            this.mM2以内ToolStripMenuItem114.Name = "mM2以内ToolStripMenuItem114";
            this.mM2以内ToolStripMenuItem114.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem114.Tag = "120";
            this.mM2以内ToolStripMenuItem114.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem115
            // 
            this.mM2以内ToolStripMenuItem115.Name = "mM2以内ToolStripMenuItem115";
            this.mM2以内ToolStripMenuItem115.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem115.Tag = "240";
            this.mM2以内ToolStripMenuItem115.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem116
            // 
            this.mM2以内ToolStripMenuItem116.Name = "mM2以内ToolStripMenuItem116";
            this.mM2以内ToolStripMenuItem116.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem116.Tag = "300";
            this.mM2以内ToolStripMenuItem116.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem117
            // 
            this.mM2以内ToolStripMenuItem117.Name = "mM2以内ToolStripMenuItem117";
            this.mM2以内ToolStripMenuItem117.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem117.Tag = "400";
            this.mM2以内ToolStripMenuItem117.Text = "400mm2以内";
            // 
            // 电缆分接箱穿刺分支器ToolStripMenuItem
            // 
            this.电缆分接箱穿刺分支器ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem29,
            this.电缆T型接线箱ToolStripMenuItem,
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1});
            this.电缆分接箱穿刺分支器ToolStripMenuItem.Name = "电缆分接箱穿刺分支器ToolStripMenuItem";
            this.电缆分接箱穿刺分支器ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.电缆分接箱穿刺分支器ToolStripMenuItem.Text = "电缆附件";
            this.电缆分接箱穿刺分支器ToolStripMenuItem.Visible = false;
            // 
            // mM2以内ToolStripMenuItem29
            // 
            this.mM2以内ToolStripMenuItem29.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem30,
            this.mM2以内ToolStripMenuItem31,
            this.mM2以内ToolStripMenuItem32,
            this.mM2以内ToolStripMenuItem33});
            this.mM2以内ToolStripMenuItem29.Name = "mM2以内ToolStripMenuItem29";
            this.mM2以内ToolStripMenuItem29.Size = new System.Drawing.Size(220, 22);
            this.mM2以内ToolStripMenuItem29.Text = "穿刺分支器";
            // 
            // mM2以内ToolStripMenuItem30
            // 
            this.mM2以内ToolStripMenuItem30.Name = "mM2以内ToolStripMenuItem30";
            this.mM2以内ToolStripMenuItem30.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem30.Tag = "1";
            this.mM2以内ToolStripMenuItem30.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem31
            // 
            this.mM2以内ToolStripMenuItem31.Name = "mM2以内ToolStripMenuItem31";
            this.mM2以内ToolStripMenuItem31.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem31.Tag = "1";
            this.mM2以内ToolStripMenuItem31.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem32
            // 
            this.mM2以内ToolStripMenuItem32.Name = "mM2以内ToolStripMenuItem32";
            this.mM2以内ToolStripMenuItem32.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem32.Tag = "1";
            this.mM2以内ToolStripMenuItem32.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem33
            // 
            this.mM2以内ToolStripMenuItem33.Name = "mM2以内ToolStripMenuItem33";
            this.mM2以内ToolStripMenuItem33.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem33.Tag = "1";
            this.mM2以内ToolStripMenuItem33.Text = "400mm2以内";
            // 
            // 电缆T型接线箱ToolStripMenuItem
            // 
            this.电缆T型接线箱ToolStripMenuItem.Name = "电缆T型接线箱ToolStripMenuItem";
            this.电缆T型接线箱ToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.电缆T型接线箱ToolStripMenuItem.Tag = "1";
            this.电缆T型接线箱ToolStripMenuItem.Text = "电缆T型接线箱";
            // 
            // 预分支电缆主干线吊挂金具ToolStripMenuItem1
            // 
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1.Name = "预分支电缆主干线吊挂金具ToolStripMenuItem1";
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1.Size = new System.Drawing.Size(220, 22);
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1.Tag = "1";
            this.预分支电缆主干线吊挂金具ToolStripMenuItem1.Text = "预分支电缆主干线吊挂金具";
            // 
            // 矿物电缆头ToolStripMenuItem1
            // 
            this.矿物电缆头ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.芯ToolStripMenuItem10,
            this.芯ToolStripMenuItem11});
            this.矿物电缆头ToolStripMenuItem1.Name = "矿物电缆头ToolStripMenuItem1";
            this.矿物电缆头ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.矿物电缆头ToolStripMenuItem1.Tag = "矿物电缆头";
            this.矿物电缆头ToolStripMenuItem1.Text = "矿物电缆头";
            this.矿物电缆头ToolStripMenuItem1.Visible = false;
            // 
            // 芯ToolStripMenuItem10
            // 
            this.芯ToolStripMenuItem10.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem118,
            this.mM2以内ToolStripMenuItem119,
            this.mM2以内ToolStripMenuItem120,
            this.mM2以内ToolStripMenuItem121,
            this.mM2以内ToolStripMenuItem122,
            this.mM2以内ToolStripMenuItem123,
            this.mM2以内ToolStripMenuItem124,
            this.mM2以内ToolStripMenuItem125,
            this.mM2以内ToolStripMenuItem126,
            this.mM2以内ToolStripMenuItem127});
            this.芯ToolStripMenuItem10.Name = "芯ToolStripMenuItem10";
            this.芯ToolStripMenuItem10.Size = new System.Drawing.Size(95, 22);
            this.芯ToolStripMenuItem10.Tag = "1";
            this.芯ToolStripMenuItem10.Text = "1芯";
            // 
            // mM2以内ToolStripMenuItem118
            // 
            this.mM2以内ToolStripMenuItem118.Name = "mM2以内ToolStripMenuItem118";
            this.mM2以内ToolStripMenuItem118.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem118.Tag = "25";
            this.mM2以内ToolStripMenuItem118.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem119
            // 
            this.mM2以内ToolStripMenuItem119.Name = "mM2以内ToolStripMenuItem119";
            this.mM2以内ToolStripMenuItem119.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem119.Tag = "35";
            this.mM2以内ToolStripMenuItem119.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem120
            // 
            this.mM2以内ToolStripMenuItem120.Name = "mM2以内ToolStripMenuItem120";
            this.mM2以内ToolStripMenuItem120.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem120.Tag = "50";
            this.mM2以内ToolStripMenuItem120.Text = "50mm2以内";
            // 
            // mM2以内ToolStripMenuItem121
            // 
            this.mM2以内ToolStripMenuItem121.Name = "mM2以内ToolStripMenuItem121";
            this.mM2以内ToolStripMenuItem121.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem121.Tag = "70";
            this.mM2以内ToolStripMenuItem121.Text = "70mm2以内";
            // 
            // mM2以内ToolStripMenuItem122
            // 
            this.mM2以内ToolStripMenuItem122.Name = "mM2以内ToolStripMenuItem122";
            this.mM2以内ToolStripMenuItem122.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem122.Tag = "95";
            this.mM2以内ToolStripMenuItem122.Text = "95mm2以内";
            // 
            // mM2以内ToolStripMenuItem123
            // 
            this.mM2以内ToolStripMenuItem123.Name = "mM2以内ToolStripMenuItem123";
            this.mM2以内ToolStripMenuItem123.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem123.Tag = "120";
            this.mM2以内ToolStripMenuItem123.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem124
            // 
            this.mM2以内ToolStripMenuItem124.Name = "mM2以内ToolStripMenuItem124";
            this.mM2以内ToolStripMenuItem124.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem124.Tag = "150";
            this.mM2以内ToolStripMenuItem124.Text = "150mm2以内";
            // 
            // mM2以内ToolStripMenuItem125
            // 
            this.mM2以内ToolStripMenuItem125.Name = "mM2以内ToolStripMenuItem125";
            this.mM2以内ToolStripMenuItem125.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem125.Tag = "240";
            this.mM2以内ToolStripMenuItem125.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem126
            // 
            this.mM2以内ToolStripMenuItem126.Name = "mM2以内ToolStripMenuItem126";
            this.mM2以内ToolStripMenuItem126.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem126.Tag = "300";
            this.mM2以内ToolStripMenuItem126.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem127
            // 
            this.mM2以内ToolStripMenuItem127.Name = "mM2以内ToolStripMenuItem127";
            this.mM2以内ToolStripMenuItem127.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem127.Tag = "400";
            this.mM2以内ToolStripMenuItem127.Text = "400mm2以内";
            // 
            // 芯ToolStripMenuItem11
            // 
            this.芯ToolStripMenuItem11.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem128,
            this.mM2以内ToolStripMenuItem129,
            this.mM2以内ToolStripMenuItem130,
            this.mM2以内ToolStripMenuItem131,
            this.mM2以内ToolStripMenuItem132,
            this.mM2以内ToolStripMenuItem133,
            this.mM2以内ToolStripMenuItem134,
            this.mM2以内ToolStripMenuItem135});
            this.芯ToolStripMenuItem11.Name = "芯ToolStripMenuItem11";
            this.芯ToolStripMenuItem11.Size = new System.Drawing.Size(95, 22);
            this.芯ToolStripMenuItem11.Tag = "4";
            this.芯ToolStripMenuItem11.Text = "4芯";
            // 
            // mM2以内ToolStripMenuItem128
            // 
            this.mM2以内ToolStripMenuItem128.Name = "mM2以内ToolStripMenuItem128";
            this.mM2以内ToolStripMenuItem128.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem128.Tag = "4";
            this.mM2以内ToolStripMenuItem128.Text = "4mm2以内";
            // 
            // mM2以内ToolStripMenuItem129
            // 
            this.mM2以内ToolStripMenuItem129.Name = "mM2以内ToolStripMenuItem129";
            this.mM2以内ToolStripMenuItem129.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem129.Tag = "10";
            this.mM2以内ToolStripMenuItem129.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem130
            // 
            this.mM2以内ToolStripMenuItem130.Name = "mM2以内ToolStripMenuItem130";
            this.mM2以内ToolStripMenuItem130.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem130.Tag = "16";
            this.mM2以内ToolStripMenuItem130.Text = "16mm2以内";
            // 
            // mM2以内ToolStripMenuItem131
            // 
            this.mM2以内ToolStripMenuItem131.Name = "mM2以内ToolStripMenuItem131";
            this.mM2以内ToolStripMenuItem131.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem131.Tag = "25";
            this.mM2以内ToolStripMenuItem131.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem132
            // 
            this.mM2以内ToolStripMenuItem132.Name = "mM2以内ToolStripMenuItem132";
            this.mM2以内ToolStripMenuItem132.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem132.Tag = "35";
            this.mM2以内ToolStripMenuItem132.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem133
            // 
            this.mM2以内ToolStripMenuItem133.Name = "mM2以内ToolStripMenuItem133";
            this.mM2以内ToolStripMenuItem133.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem133.Tag = "50";
            this.mM2以内ToolStripMenuItem133.Text = "50mm2以内";
            // 
            // mM2以内ToolStripMenuItem134
            // 
            this.mM2以内ToolStripMenuItem134.Name = "mM2以内ToolStripMenuItem134";
            this.mM2以内ToolStripMenuItem134.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem134.Tag = "70";
            this.mM2以内ToolStripMenuItem134.Text = "70mm2以内";
            // 
            // mM2以内ToolStripMenuItem135
            // 
            this.mM2以内ToolStripMenuItem135.Name = "mM2以内ToolStripMenuItem135";
            this.mM2以内ToolStripMenuItem135.Size = new System.Drawing.Size(143, 22);
            this.mM2以内ToolStripMenuItem135.Tag = "95";
            this.mM2以内ToolStripMenuItem135.Text = "95mm2以内";
            // 
            // 控制电缆头ToolStripMenuItem
            // 
            this.控制电缆头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.芯以内ToolStripMenuItem,
            this.中间头ToolStripMenuItem2});
            this.控制电缆头ToolStripMenuItem.Name = "控制电缆头ToolStripMenuItem";
            this.控制电缆头ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.控制电缆头ToolStripMenuItem.Tag = "控制电缆头";
            this.控制电缆头ToolStripMenuItem.Text = "控制电缆头";
            this.控制电缆头ToolStripMenuItem.Visible = false;
            // 
            // 芯以内ToolStripMenuItem
            // 
            this.芯以内ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.芯以内ToolStripMenuItem1,
            this.芯以内ToolStripMenuItem2,
            this.芯以内ToolStripMenuItem3,
            this.芯以内ToolStripMenuItem4,
            this.芯以内ToolStripMenuItem5});
            this.芯以内ToolStripMenuItem.Name = "芯以内ToolStripMenuItem";
            this.芯以内ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.芯以内ToolStripMenuItem.Tag = "终端头";
            this.芯以内ToolStripMenuItem.Text = "终端头";
            // 
            // 芯以内ToolStripMenuItem1
            // 
            this.芯以内ToolStripMenuItem1.Name = "芯以内ToolStripMenuItem1";
            this.芯以内ToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem1.Tag = "6";
            this.芯以内ToolStripMenuItem1.Text = "6芯以内";
            // 
            // 芯以内ToolStripMenuItem2
            // 
            this.芯以内ToolStripMenuItem2.Name = "芯以内ToolStripMenuItem2";
            this.芯以内ToolStripMenuItem2.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem2.Tag = "14";
            this.芯以内ToolStripMenuItem2.Text = "14芯以内";
            // 
            // 芯以内ToolStripMenuItem3
            // 
            this.芯以内ToolStripMenuItem3.Name = "芯以内ToolStripMenuItem3";
            this.芯以内ToolStripMenuItem3.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem3.Tag = "24";
            this.芯以内ToolStripMenuItem3.Text = "24芯以内";
            // 
            // 芯以内ToolStripMenuItem4
            // 
            this.芯以内ToolStripMenuItem4.Name = "芯以内ToolStripMenuItem4";
            this.芯以内ToolStripMenuItem4.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem4.Tag = "37";
            this.芯以内ToolStripMenuItem4.Text = "37芯以内";
            // 
            // 芯以内ToolStripMenuItem5
            // 
            this.芯以内ToolStripMenuItem5.Name = "芯以内ToolStripMenuItem5";
            this.芯以内ToolStripMenuItem5.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem5.Tag = "48";
            this.芯以内ToolStripMenuItem5.Text = "48芯以内";
            // 
            // 中间头ToolStripMenuItem2
            // 
            this.中间头ToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.芯以内ToolStripMenuItem6,
            this.芯以内ToolStripMenuItem7,
            this.芯以内ToolStripMenuItem8,
            this.芯以内ToolStripMenuItem9,
            this.芯以内ToolStripMenuItem10});
            this.中间头ToolStripMenuItem2.Name = "中间头ToolStripMenuItem2";
            this.中间头ToolStripMenuItem2.Size = new System.Drawing.Size(112, 22);
            this.中间头ToolStripMenuItem2.Tag = "中间头";
            this.中间头ToolStripMenuItem2.Text = "中间头";
            // 
            // 芯以内ToolStripMenuItem6
            // 
            this.芯以内ToolStripMenuItem6.Name = "芯以内ToolStripMenuItem6";
            this.芯以内ToolStripMenuItem6.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem6.Tag = "6";
            this.芯以内ToolStripMenuItem6.Text = "6芯以内";
            // 
            // 芯以内ToolStripMenuItem7
            // 
            this.芯以内ToolStripMenuItem7.Name = "芯以内ToolStripMenuItem7";
            this.芯以内ToolStripMenuItem7.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem7.Tag = "14";
            this.芯以内ToolStripMenuItem7.Text = "14芯以内";
            // 
            // 芯以内ToolStripMenuItem8
            // 
            this.芯以内ToolStripMenuItem8.Name = "芯以内ToolStripMenuItem8";
            this.芯以内ToolStripMenuItem8.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem8.Tag = "24";
            this.芯以内ToolStripMenuItem8.Text = "24芯以内";
            // 
            // 芯以内ToolStripMenuItem9
            // 
            this.芯以内ToolStripMenuItem9.Name = "芯以内ToolStripMenuItem9";
            this.芯以内ToolStripMenuItem9.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem9.Tag = "37";
            this.芯以内ToolStripMenuItem9.Text = "37芯以内";
            // 
            // 芯以内ToolStripMenuItem10
            // 
            this.芯以内ToolStripMenuItem10.Name = "芯以内ToolStripMenuItem10";
            this.芯以内ToolStripMenuItem10.Size = new System.Drawing.Size(126, 22);
            this.芯以内ToolStripMenuItem10.Tag = "48";
            this.芯以内ToolStripMenuItem10.Text = "48芯以内";
            // 
            // 铝芯电缆头ToolStripMenuItem
            // 
            this.铝芯电缆头ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mM2以内ToolStripMenuItem34,
            this.mM2以内ToolStripMenuItem35,
            this.mM2以内ToolStripMenuItem36,
            this.mM2以内ToolStripMenuItem37,
            this.mM2以内ToolStripMenuItem38,
            this.mM2以内ToolStripMenuItem39,
            this.mM2以内ToolStripMenuItem40});
            this.铝芯电缆头ToolStripMenuItem.Name = "铝芯电缆头ToolStripMenuItem";
            this.铝芯电缆头ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.铝芯电缆头ToolStripMenuItem.Tag = "铝芯电缆头";
            this.铝芯电缆头ToolStripMenuItem.Text = "铝芯电缆头";
            this.铝芯电缆头ToolStripMenuItem.Visible = false;
            // 
            // mM2以内ToolStripMenuItem34
            // 
            this.mM2以内ToolStripMenuItem34.Name = "mM2以内ToolStripMenuItem34";
            this.mM2以内ToolStripMenuItem34.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem34.Tag = "10";
            this.mM2以内ToolStripMenuItem34.Text = "10mm2以内";
            // 
            // mM2以内ToolStripMenuItem35
            // 
            this.mM2以内ToolStripMenuItem35.Name = "mM2以内ToolStripMenuItem35";
            this.mM2以内ToolStripMenuItem35.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem35.Tag = "25";
            this.mM2以内ToolStripMenuItem35.Text = "25mm2以内";
            // 
            // mM2以内ToolStripMenuItem36
            // 
            this.mM2以内ToolStripMenuItem36.Name = "mM2以内ToolStripMenuItem36";
            this.mM2以内ToolStripMenuItem36.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem36.Tag = "35";
            this.mM2以内ToolStripMenuItem36.Text = "35mm2以内";
            // 
            // mM2以内ToolStripMenuItem37
            // 
            this.mM2以内ToolStripMenuItem37.Name = "mM2以内ToolStripMenuItem37";
            this.mM2以内ToolStripMenuItem37.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem37.Tag = "120";
            this.mM2以内ToolStripMenuItem37.Text = "120mm2以内";
            // 
            // mM2以内ToolStripMenuItem38
            // 
            this.mM2以内ToolStripMenuItem38.Name = "mM2以内ToolStripMenuItem38";
            this.mM2以内ToolStripMenuItem38.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem38.Tag = "240";
            this.mM2以内ToolStripMenuItem38.Text = "240mm2以内";
            // 
            // mM2以内ToolStripMenuItem39
            // 
            this.mM2以内ToolStripMenuItem39.Name = "mM2以内ToolStripMenuItem39";
            this.mM2以内ToolStripMenuItem39.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem39.Tag = "300";
            this.mM2以内ToolStripMenuItem39.Text = "300mm2以内";
            // 
            // mM2以内ToolStripMenuItem40
            // 
            this.mM2以内ToolStripMenuItem40.Name = "mM2以内ToolStripMenuItem40";
            this.mM2以内ToolStripMenuItem40.Size = new System.Drawing.Size(150, 22);
            this.mM2以内ToolStripMenuItem40.Tag = "400";
            this.mM2以内ToolStripMenuItem40.Text = "400mm2以内";
            // 
            // 密集母线ToolStripMenuItem
            // 
            this.密集母线ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.密集母线槽ToolStripMenuItem,
            this.插接箱ToolStripMenuItem,
            this.始端箱ToolStripMenuItem,
            this.弹簧支架ToolStripMenuItem,
            this.终端箱ToolStripMenuItem});
            this.密集母线ToolStripMenuItem.Name = "密集母线ToolStripMenuItem";
            this.密集母线ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.密集母线ToolStripMenuItem.Text = "密集母线";
            this.密集母线ToolStripMenuItem.Visible = false;
            // 
            // 密集母线槽ToolStripMenuItem
            // 
            this.密集母线槽ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.a以下ToolStripMenuItem15,
            this.a以下ToolStripMenuItem16,
            this.a以下ToolStripMenuItem17,
            this.a以下ToolStripMenuItem18,
            this.a以下ToolStripMenuItem19,
            this.a以下ToolStripMenuItem20,
            this.a以下ToolStripMenuItem21,
            this.a以下ToolStripMenuItem22});
            this.密集母线槽ToolStripMenuItem.Name = "密集母线槽ToolStripMenuItem";
            this.密集母线槽ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.密集母线槽ToolStripMenuItem.Text = "密集母线槽";
            // 
            // a以下ToolStripMenuItem15
            // 
            this.a以下ToolStripMenuItem15.Name = "a以下ToolStripMenuItem15";
            this.a以下ToolStripMenuItem15.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem15.Tag = "1";
            this.a以下ToolStripMenuItem15.Text = "400A以下";
            // 
            // a以下ToolStripMenuItem16
            // 
            this.a以下ToolStripMenuItem16.Name = "a以下ToolStripMenuItem16";
            this.a以下ToolStripMenuItem16.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem16.Tag = "1";
            this.a以下ToolStripMenuItem16.Text = "600A以下";
            // 
            // a以下ToolStripMenuItem17
            // 
            this.a以下ToolStripMenuItem17.Name = "a以下ToolStripMenuItem17";
            this.a以下ToolStripMenuItem17.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem17.Tag = "1";
            this.a以下ToolStripMenuItem17.Text = "800A以下";
            // 
            // a以下ToolStripMenuItem18
            // 
            this.a以下ToolStripMenuItem18.Name = "a以下ToolStripMenuItem18";
            this.a以下ToolStripMenuItem18.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem18.Tag = "1";
            this.a以下ToolStripMenuItem18.Text = "1000A以下";
            // 
            // a以下ToolStripMenuItem19
            // 
            this.a以下ToolStripMenuItem19.Name = "a以下ToolStripMenuItem19";
            this.a以下ToolStripMenuItem19.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem19.Tag = "1";
            this.a以下ToolStripMenuItem19.Text = "1250A以下";
            // 
            // a以下ToolStripMenuItem20
            // 
            this.a以下ToolStripMenuItem20.Name = "a以下ToolStripMenuItem20";
            this.a以下ToolStripMenuItem20.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem20.Tag = "1";
            this.a以下ToolStripMenuItem20.Text = "2000A以下";
            // 
            // a以下ToolStripMenuItem21
            // 
            this.a以下ToolStripMenuItem21.Name = "a以下ToolStripMenuItem21";
            this.a以下ToolStripMenuItem21.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem21.Tag = "1";
            this.a以下ToolStripMenuItem21.Text = "4000A以下";
            // 
            // a以下ToolStripMenuItem22
            // 
            this.a以下ToolStripMenuItem22.Name = "a以下ToolStripMenuItem22";
            this.a以下ToolStripMenuItem22.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem22.Tag = "1";
            this.a以下ToolStripMenuItem22.Text = "5000A以下";
            // 
            // 插接箱ToolStripMenuItem
            // 
            this.插接箱ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.a以下ToolStripMenuItem23,
            this.a以下ToolStripMenuItem24,
            this.a以下ToolStripMenuItem25,
            this.a以下ToolStripMenuItem26,
            this.a以下ToolStripMenuItem27,
            this.a以下ToolStripMenuItem28,
            this.a以下ToolStripMenuItem29});
            this.插接箱ToolStripMenuItem.Name = "插接箱ToolStripMenuItem";
            this.插接箱ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.插接箱ToolStripMenuItem.Text = "插接箱";
            // 
            // a以下ToolStripMenuItem23
            // 
            this.a以下ToolStripMenuItem23.Name = "a以下ToolStripMenuItem23";
            this.a以下ToolStripMenuItem23.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem23.Tag = "1";
            this.a以下ToolStripMenuItem23.Text = "100A以下";
            // 
            // a以下ToolStripMenuItem24
            // 
            this.a以下ToolStripMenuItem24.Name = "a以下ToolStripMenuItem24";
            this.a以下ToolStripMenuItem24.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem24.Tag = "1";
            this.a以下ToolStripMenuItem24.Text = "300A以下";
            // 
            // a以下ToolStripMenuItem25
            // 
            this.a以下ToolStripMenuItem25.Name = "a以下ToolStripMenuItem25";
            this.a以下ToolStripMenuItem25.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem25.Tag = "1";
            this.a以下ToolStripMenuItem25.Text = "600A以下";
            // 
            // a以下ToolStripMenuItem26
            // 
            this.a以下ToolStripMenuItem26.Name = "a以下ToolStripMenuItem26";
            this.a以下ToolStripMenuItem26.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem26.Tag = "1";
            this.a以下ToolStripMenuItem26.Text = "1000A以下";
            // 
            // a以下ToolStripMenuItem27
            // 
            this.a以下ToolStripMenuItem27.Name = "a以下ToolStripMenuItem27";
            this.a以下ToolStripMenuItem27.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem27.Tag = "1";
            this.a以下ToolStripMenuItem27.Text = "2000A以下";
            // 
            // a以下ToolStripMenuItem28
            // 
            this.a以下ToolStripMenuItem28.Name = "a以下ToolStripMenuItem28";
            this.a以下ToolStripMenuItem28.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem28.Tag = "1";
            this.a以下ToolStripMenuItem28.Text = "4000A以下";
            // 
            // a以下ToolStripMenuItem29
            // 
            this.a以下ToolStripMenuItem29.Name = "a以下ToolStripMenuItem29";
            this.a以下ToolStripMenuItem29.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem29.Tag = "1";
            this.a以下ToolStripMenuItem29.Text = "5000A以下";
            // 
            // 始端箱ToolStripMenuItem
            // 
            this.始端箱ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.a以下ToolStripMenuItem30,
            this.a以下ToolStripMenuItem31,
            this.a以下ToolStripMenuItem32,
            this.a以下ToolStripMenuItem33,
            this.a以下ToolStripMenuItem34,
            this.a以下ToolStripMenuItem35,
            this.a以下ToolStripMenuItem36});
            this.始端箱ToolStripMenuItem.Name = "始端箱ToolStripMenuItem";
            this.始端箱ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.始端箱ToolStripMenuItem.Text = "始端箱";
            // 
            // a以下ToolStripMenuItem30
            // 
            this.a以下ToolStripMenuItem30.Name = "a以下ToolStripMenuItem30";
            this.a以下ToolStripMenuItem30.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem30.Tag = "1";
            this.a以下ToolStripMenuItem30.Text = "100A以下";
            // 
            // a以下ToolStripMenuItem31
            // 
            this.a以下ToolStripMenuItem31.Name = "a以下ToolStripMenuItem31";
            this.a以下ToolStripMenuItem31.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem31.Tag = "1";
            this.a以下ToolStripMenuItem31.Text = "300A以下";
            // 
            // a以下ToolStripMenuItem32
            // 
            this.a以下ToolStripMenuItem32.Name = "a以下ToolStripMenuItem32";
            this.a以下ToolStripMenuItem32.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem32.Tag = "1";
            this.a以下ToolStripMenuItem32.Text = "600A以下";
            // 
            // a以下ToolStripMenuItem33
            // 
            this.a以下ToolStripMenuItem33.Name = "a以下ToolStripMenuItem33";
            this.a以下ToolStripMenuItem33.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem33.Tag = "1";
            this.a以下ToolStripMenuItem33.Text = "1000A以下";
            // 
            // a以下ToolStripMenuItem34
            // 
            this.a以下ToolStripMenuItem34.Name = "a以下ToolStripMenuItem34";
            this.a以下ToolStripMenuItem34.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem34.Tag = "1";
            this.a以下ToolStripMenuItem34.Text = "2000A以下";
            // 
            // a以下ToolStripMenuItem35
            // 
            this.a以下ToolStripMenuItem35.Name = "a以下ToolStripMenuItem35";
            this.a以下ToolStripMenuItem35.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem35.Tag = "1";
            this.a以下ToolStripMenuItem35.Text = "4000A以下";
            // 
            // a以下ToolStripMenuItem36
            // 
            this.a以下ToolStripMenuItem36.Name = "a以下ToolStripMenuItem36";
            this.a以下ToolStripMenuItem36.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem36.Tag = "1";
            this.a以下ToolStripMenuItem36.Text = "5000A以下";
            // 
            // 弹簧支架ToolStripMenuItem
            // 
            this.弹簧支架ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.密集母线弹簧支架ToolStripMenuItem1,
            this.密集母线支持立柱ToolStripMenuItem});
            this.弹簧支架ToolStripMenuItem.Name = "弹簧支架ToolStripMenuItem";
            this.弹簧支架ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.弹簧支架ToolStripMenuItem.Text = "弹簧支架";
            // 
            // 密集母线弹簧支架ToolStripMenuItem1
            // 
            this.密集母线弹簧支架ToolStripMenuItem1.Name = "密集母线弹簧支架ToolStripMenuItem1";
            this.密集母线弹簧支架ToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.密集母线弹簧支架ToolStripMenuItem1.Tag = "1";
            this.密集母线弹簧支架ToolStripMenuItem1.Text = "密集母线弹簧支架";
            // 
            // 密集母线支持立柱ToolStripMenuItem
            // 
            this.密集母线支持立柱ToolStripMenuItem.Name = "密集母线支持立柱ToolStripMenuItem";
            this.密集母线支持立柱ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.密集母线支持立柱ToolStripMenuItem.Tag = "1";
            this.密集母线支持立柱ToolStripMenuItem.Text = "密集母线支持立柱";
            // 
            // 终端箱ToolStripMenuItem
            // 
            this.终端箱ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.a以下ToolStripMenuItem,
            this.a以下ToolStripMenuItem1,
            this.a以下ToolStripMenuItem2,
            this.a以下ToolStripMenuItem3,
            this.a以下ToolStripMenuItem4,
            this.a以下ToolStripMenuItem5,
            this.a以下ToolStripMenuItem6});
            this.终端箱ToolStripMenuItem.Name = "终端箱ToolStripMenuItem";
            this.终端箱ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.终端箱ToolStripMenuItem.Text = "终端箱";
            // 
            // a以下ToolStripMenuItem
            // 
            this.a以下ToolStripMenuItem.Name = "a以下ToolStripMenuItem";
            this.a以下ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem.Text = "100A以下";
            // 
            // a以下ToolStripMenuItem1
            // 
            this.a以下ToolStripMenuItem1.Name = "a以下ToolStripMenuItem1";
            this.a以下ToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem1.Text = "300A以下";
            // 
            // a以下ToolStripMenuItem2
            // 
            this.a以下ToolStripMenuItem2.Name = "a以下ToolStripMenuItem2";
            this.a以下ToolStripMenuItem2.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem2.Text = "600A以下";
            // 
            // a以下ToolStripMenuItem3
            // 
            this.a以下ToolStripMenuItem3.Name = "a以下ToolStripMenuItem3";
            this.a以下ToolStripMenuItem3.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem3.Text = "1000A以下";
            // 
            // a以下ToolStripMenuItem4
            // 
            this.a以下ToolStripMenuItem4.Name = "a以下ToolStripMenuItem4";
            this.a以下ToolStripMenuItem4.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem4.Text = "2000A以下";
            // 
            // a以下ToolStripMenuItem5
            // 
            this.a以下ToolStripMenuItem5.Name = "a以下ToolStripMenuItem5";
            this.a以下ToolStripMenuItem5.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem5.Text = "4000A以下";
            // 
            // a以下ToolStripMenuItem6
            // 
            this.a以下ToolStripMenuItem6.Name = "a以下ToolStripMenuItem6";
            this.a以下ToolStripMenuItem6.Size = new System.Drawing.Size(136, 22);
            this.a以下ToolStripMenuItem6.Text = "5000A以下";
            // 
            // 共箱母线ToolStripMenuItem1
            // 
            this.共箱母线ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mm2以下ToolStripMenuItem2,
            this.mm2以下ToolStripMenuItem3,
            this.mm2以下ToolStripMenuItem4,
            this.mm2以下ToolStripMenuItem5});
            this.共箱母线ToolStripMenuItem1.Name = "共箱母线ToolStripMenuItem1";
            this.共箱母线ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.共箱母线ToolStripMenuItem1.Text = "共箱母线";
            this.共箱母线ToolStripMenuItem1.Visible = false;
            // 
            // mm2以下ToolStripMenuItem2
            // 
            this.mm2以下ToolStripMenuItem2.Name = "mm2以下ToolStripMenuItem2";
            this.mm2以下ToolStripMenuItem2.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem2.Tag = "1";
            this.mm2以下ToolStripMenuItem2.Text = "360mm2以下";
            // 
            // mm2以下ToolStripMenuItem3
            // 
            this.mm2以下ToolStripMenuItem3.Name = "mm2以下ToolStripMenuItem3";
            this.mm2以下ToolStripMenuItem3.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem3.Tag = "1";
            this.mm2以下ToolStripMenuItem3.Text = "800mm2以下";
            // 
            // mm2以下ToolStripMenuItem4
            // 
            this.mm2以下ToolStripMenuItem4.Name = "mm2以下ToolStripMenuItem4";
            this.mm2以下ToolStripMenuItem4.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem4.Tag = "1";
            this.mm2以下ToolStripMenuItem4.Text = "1000mm2以下";
            // 
            // mm2以下ToolStripMenuItem5
            // 
            this.mm2以下ToolStripMenuItem5.Name = "mm2以下ToolStripMenuItem5";
            this.mm2以下ToolStripMenuItem5.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem5.Tag = "1";
            this.mm2以下ToolStripMenuItem5.Text = "1250mm2以下";
            // 
            // 带形母线ToolStripMenuItem
            // 
            this.带形母线ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.每相一片ToolStripMenuItem,
            this.每相二片ToolStripMenuItem,
            this.每相三片ToolStripMenuItem,
            this.每相四片ToolStripMenuItem});
            this.带形母线ToolStripMenuItem.Name = "带形母线ToolStripMenuItem";
            this.带形母线ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.带形母线ToolStripMenuItem.Text = "带形母线";
            this.带形母线ToolStripMenuItem.Visible = false;
            // 
            // 每相一片ToolStripMenuItem
            // 
            this.每相一片ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mm2以下ToolStripMenuItem6,
            this.mm2以下ToolStripMenuItem7,
            this.mm2以下ToolStripMenuItem8,
            this.mm2以下ToolStripMenuItem9});
            this.每相一片ToolStripMenuItem.Name = "每相一片ToolStripMenuItem";
            this.每相一片ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.每相一片ToolStripMenuItem.Text = "每相一片";
            // 
            // mm2以下ToolStripMenuItem6
            // 
            this.mm2以下ToolStripMenuItem6.Name = "mm2以下ToolStripMenuItem6";
            this.mm2以下ToolStripMenuItem6.Size = new System.Drawing.Size(161, 22);
            this.mm2以下ToolStripMenuItem6.Tag = "1";
            this.mm2以下ToolStripMenuItem6.Text = "360mm2以下";
            // 
            // mm2以下ToolStripMenuItem7
            // 
            this.mm2以下ToolStripMenuItem7.Name = "mm2以下ToolStripMenuItem7";
            this.mm2以下ToolStripMenuItem7.Size = new System.Drawing.Size(161, 22);
            this.mm2以下ToolStripMenuItem7.Tag = "1";
            this.mm2以下ToolStripMenuItem7.Text = "800mm2以下";
            // 
            // mm2以下ToolStripMenuItem8
            // 
            this.mm2以下ToolStripMenuItem8.Name = "mm2以下ToolStripMenuItem8";
            this.mm2以下ToolStripMenuItem8.Size = new System.Drawing.Size(161, 22);
            this.mm2以下ToolStripMenuItem8.Tag = "1";
            this.mm2以下ToolStripMenuItem8.Text = "1000mm2以下";
            // 
            // mm2以下ToolStripMenuItem9
            // 
            this.mm2以下ToolStripMenuItem9.Name = "mm2以下ToolStripMenuItem9";
            this.mm2以下ToolStripMenuItem9.Size = new System.Drawing.Size(161, 22);
            this.mm2以下ToolStripMenuItem9.Tag = "1";
            this.mm2以下ToolStripMenuItem9.Text = "1250mm2以下 ";
            // 
            // 每相二片ToolStripMenuItem
            // 
            this.每相二片ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mm2以下ToolStripMenuItem10,
            this.mm2以下ToolStripMenuItem11});
            this.每相二片ToolStripMenuItem.Name = "每相二片ToolStripMenuItem";
            this.每相二片ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.每相二片ToolStripMenuItem.Text = "每相二片";
            // 
            // mm2以下ToolStripMenuItem10
            // 
            this.mm2以下ToolStripMenuItem10.Name = "mm2以下ToolStripMenuItem10";
            this.mm2以下ToolStripMenuItem10.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem10.Tag = "1";
            this.mm2以下ToolStripMenuItem10.Text = "1000mm2以下";
            // 
            // mm2以下ToolStripMenuItem11
            // 
            this.mm2以下ToolStripMenuItem11.Name = "mm2以下ToolStripMenuItem11";
            this.mm2以下ToolStripMenuItem11.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem11.Tag = "1";
            this.mm2以下ToolStripMenuItem11.Text = "1250mm2以下";
            // 
            // 每相三片ToolStripMenuItem
            // 
            this.每相三片ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mm2以下ToolStripMenuItem12,
            this.mm2以下ToolStripMenuItem13});
            this.每相三片ToolStripMenuItem.Name = "每相三片ToolStripMenuItem";
            this.每相三片ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.每相三片ToolStripMenuItem.Text = "每相三片";
            // 
            // mm2以下ToolStripMenuItem12
            // 
            this.mm2以下ToolStripMenuItem12.Name = "mm2以下ToolStripMenuItem12";
            this.mm2以下ToolStripMenuItem12.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem12.Tag = "1";
            this.mm2以下ToolStripMenuItem12.Text = "1000mm2以下";
            // 
            // mm2以下ToolStripMenuItem13
            // 
            this.mm2以下ToolStripMenuItem13.Name = "mm2以下ToolStripMenuItem13";
            this.mm2以下ToolStripMenuItem13.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem13.Tag = "1";
            this.mm2以下ToolStripMenuItem13.Text = "1250mm2以下";
            // 
            // 每相四片ToolStripMenuItem
            // 
            this.每相四片ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mm2以下ToolStripMenuItem14,
            this.mm2以下ToolStripMenuItem15});
            this.每相四片ToolStripMenuItem.Name = "每相四片ToolStripMenuItem";
            this.每相四片ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.每相四片ToolStripMenuItem.Text = "每相四片";
            // 
            // mm2以下ToolStripMenuItem14
            // 
            this.mm2以下ToolStripMenuItem14.Name = "mm2以下ToolStripMenuItem14";
            this.mm2以下ToolStripMenuItem14.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem14.Tag = "1";
            this.mm2以下ToolStripMenuItem14.Text = "1000mm2以下";
            // 
            // mm2以下ToolStripMenuItem15
            // 
            this.mm2以下ToolStripMenuItem15.Name = "mm2以下ToolStripMenuItem15";
            this.mm2以下ToolStripMenuItem15.Size = new System.Drawing.Size(157, 22);
            this.mm2以下ToolStripMenuItem15.Tag = "1";
            this.mm2以下ToolStripMenuItem15.Text = "1250mm2以下";
            // 
            // 滑触线ToolStripMenuItem1
            // 
            this.滑触线ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.a以内ToolStripMenuItem5,
            this.a以内ToolStripMenuItem6,
            this.a以内ToolStripMenuItem7,
            this.a以内ToolStripMenuItem8,
            this.a以内ToolStripMenuItem9});
            this.滑触线ToolStripMenuItem1.Name = "滑触线ToolStripMenuItem1";
            this.滑触线ToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
            this.滑触线ToolStripMenuItem1.Text = "滑触线";
            this.滑触线ToolStripMenuItem1.Visible = false;
            // 
            // a以内ToolStripMenuItem5
            // 
            this.a以内ToolStripMenuItem5.Name = "a以内ToolStripMenuItem5";
            this.a以内ToolStripMenuItem5.Size = new System.Drawing.Size(129, 22);
            this.a以内ToolStripMenuItem5.Tag = "1";
            this.a以内ToolStripMenuItem5.Text = "100A以内";
            // 
            // a以内ToolStripMenuItem6
            // 
            this.a以内ToolStripMenuItem6.Name = "a以内ToolStripMenuItem6";
            this.a以内ToolStripMenuItem6.Size = new System.Drawing.Size(129, 22);
            this.a以内ToolStripMenuItem6.Tag = "1";
            this.a以内ToolStripMenuItem6.Text = "200A以内";
            // 
            // a以内ToolStripMenuItem7
            // 
            this.a以内ToolStripMenuItem7.Name = "a以内ToolStripMenuItem7";
            this.a以内ToolStripMenuItem7.Size = new System.Drawing.Size(129, 22);
            this.a以内ToolStripMenuItem7.Tag = "1";
            this.a以内ToolStripMenuItem7.Text = "320A以内";
            // 
            // a以内ToolStripMenuItem8
            // 
            this.a以内ToolStripMenuItem8.Name = "a以内ToolStripMenuItem8";
            this.a以内ToolStripMenuItem8.Size = new System.Drawing.Size(129, 22);
            this.a以内ToolStripMenuItem8.Tag = "1";
            this.a以内ToolStripMenuItem8.Text = "500A以内";
            // 
            // a以内ToolStripMenuItem9
            // 
            this.a以内ToolStripMenuItem9.Name = "a以内ToolStripMenuItem9";
            this.a以内ToolStripMenuItem9.Size = new System.Drawing.Size(129, 22);
            this.a以内ToolStripMenuItem9.Tag = "1";
            this.a以内ToolStripMenuItem9.Text = "800A以内";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(174, 6);
            // 
            // 替换模板ToolStripMenuItem
            // 
            this.替换模板ToolStripMenuItem.Name = "替换模板ToolStripMenuItem";
            this.替换模板ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换模板ToolStripMenuItem.Text = "替换模板";
            this.替换模板ToolStripMenuItem.Click += new System.EventHandler(this.替换模板ToolStripMenuItem_Click);
            // 
            // 替换计算式ToolStripMenuItem
            // 
            this.替换计算式ToolStripMenuItem.Name = "替换计算式ToolStripMenuItem";
            this.替换计算式ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换计算式ToolStripMenuItem.Text = "替换计算式";
            this.替换计算式ToolStripMenuItem.Click += new System.EventHandler(this.替换计算式ToolStripMenuItem_Click);
            // 
            // 替换为上翻ToolStripMenuItem
            // 
            this.替换为上翻ToolStripMenuItem.Name = "替换为上翻ToolStripMenuItem";
            this.替换为上翻ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换为上翻ToolStripMenuItem.Text = "替换为上翻";
            this.替换为上翻ToolStripMenuItem.Click += new System.EventHandler(this.替换为上翻ToolStripMenuItem_Click);
            // 
            // 替换为下翻ToolStripMenuItem
            // 
            this.替换为下翻ToolStripMenuItem.Name = "替换为下翻ToolStripMenuItem";
            this.替换为下翻ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.替换为下翻ToolStripMenuItem.Text = "替换为下翻";
            this.替换为下翻ToolStripMenuItem.Click += new System.EventHandler(this.替换为下翻ToolStripMenuItem_Click);
            // 
            // 乘倍数ToolStripMenuItem
            // 
            this.乘倍数ToolStripMenuItem.Name = "乘倍数ToolStripMenuItem";
            this.乘倍数ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.乘倍数ToolStripMenuItem.Text = "乘倍数";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel7);
            this.splitContainer1.Panel2.Controls.Add(this.panel6);
            this.splitContainer1.Size = new System.Drawing.Size(746, 586);
            this.splitContainer1.SplitterDistance = 159;
            this.splitContainer1.SplitterWidth = 3;
            this.splitContainer1.TabIndex = 12;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tree_EleBox);
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dgv_Result);
            this.splitContainer2.Panel2.Controls.Add(this.panel4);
            this.splitContainer2.Size = new System.Drawing.Size(159, 586);
            this.splitContainer2.SplitterDistance = 322;
            this.splitContainer2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.com_System);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(159, 26);
            this.panel1.TabIndex = 0;
            // 
            // dgv_Result
            // 
            this.dgv_Result.AllowUserToAddRows = false;
            this.dgv_Result.AllowUserToDeleteRows = false;
            this.dgv_Result.AllowUserToResizeRows = false;
            this.dgv_Result.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_Result.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_Result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Result.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Result.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_Result.Location = new System.Drawing.Point(0, 84);
            this.dgv_Result.Name = "dgv_Result";
            this.dgv_Result.RowTemplate.Height = 23;
            this.dgv_Result.Size = new System.Drawing.Size(159, 176);
            this.dgv_Result.TabIndex = 8;
            this.dgv_Result.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Result_CellDoubleClick);
            this.dgv_Result.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_Result_RowPostPaint);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.button4);
            this.panel4.Controls.Add(this.btn_PickSame);
            this.panel4.Controls.Add(this.btn_SetEndEnt);
            this.panel4.Controls.Add(this.label5);
            this.panel4.Controls.Add(this.tx_Search);
            this.panel4.Controls.Add(this.btn_SetStartEnt);
            this.panel4.Controls.Add(this.btn_Search);
            this.panel4.Controls.Add(this.btn_GetLineEnt);
            this.panel4.Controls.Add(this.button1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(159, 84);
            this.panel4.TabIndex = 2;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(105, 26);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(45, 23);
            this.button4.TabIndex = 18;
            this.button4.Text = "设置";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // btn_PickSame
            // 
            this.btn_PickSame.Location = new System.Drawing.Point(105, 26);
            this.btn_PickSame.Name = "btn_PickSame";
            this.btn_PickSame.Size = new System.Drawing.Size(45, 23);
            this.btn_PickSame.TabIndex = 15;
            this.btn_PickSame.Text = "提取";
            this.btn_PickSame.UseVisualStyleBackColor = true;
            this.btn_PickSame.Visible = false;
            this.btn_PickSame.Click += new System.EventHandler(this.btn_PickSame_Click);
            // 
            // btn_SetEndEnt
            // 
            this.btn_SetEndEnt.Location = new System.Drawing.Point(57, 54);
            this.btn_SetEndEnt.Name = "btn_SetEndEnt";
            this.btn_SetEndEnt.Size = new System.Drawing.Size(45, 23);
            this.btn_SetEndEnt.TabIndex = 14;
            this.btn_SetEndEnt.Text = "终点";
            this.btn_SetEndEnt.UseVisualStyleBackColor = true;
            this.btn_SetEndEnt.Click += new System.EventHandler(this.btn_SetEndEnt_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 13;
            this.label5.Text = "查询值";
            // 
            // tx_Search
            // 
            this.tx_Search.Location = new System.Drawing.Point(50, 3);
            this.tx_Search.Name = "tx_Search";
            this.tx_Search.Size = new System.Drawing.Size(103, 21);
            this.tx_Search.TabIndex = 9;
            this.tx_Search.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tx_Search_MouseClick);
            this.tx_Search.MouseHover += new System.EventHandler(this.tx_Search_MouseHover);
            // 
            // btn_SetStartEnt
            // 
            this.btn_SetStartEnt.Location = new System.Drawing.Point(7, 53);
            this.btn_SetStartEnt.Name = "btn_SetStartEnt";
            this.btn_SetStartEnt.Size = new System.Drawing.Size(44, 23);
            this.btn_SetStartEnt.TabIndex = 14;
            this.btn_SetStartEnt.Text = "起点";
            this.btn_SetStartEnt.UseVisualStyleBackColor = true;
            this.btn_SetStartEnt.Click += new System.EventHandler(this.btn_SetStartEnt_Click);
            // 
            // btn_Search
            // 
            this.btn_Search.Location = new System.Drawing.Point(57, 26);
            this.btn_Search.Name = "btn_Search";
            this.btn_Search.Size = new System.Drawing.Size(45, 23);
            this.btn_Search.TabIndex = 10;
            this.btn_Search.Text = "查询";
            this.btn_Search.UseVisualStyleBackColor = true;
            this.btn_Search.Click += new System.EventHandler(this.btn_Search_Click);
            // 
            // btn_GetLineEnt
            // 
            this.btn_GetLineEnt.Location = new System.Drawing.Point(106, 54);
            this.btn_GetLineEnt.Name = "btn_GetLineEnt";
            this.btn_GetLineEnt.Size = new System.Drawing.Size(45, 23);
            this.btn_GetLineEnt.TabIndex = 12;
            this.btn_GetLineEnt.Text = "选线";
            this.btn_GetLineEnt.UseVisualStyleBackColor = true;
            this.btn_GetLineEnt.Click += new System.EventHandler(this.btn_GetLineEnt_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 26);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(45, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "数据";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.dgv_data);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 62);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(584, 524);
            this.panel7.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.button3);
            this.panel6.Controls.Add(this.button5);
            this.panel6.Controls.Add(this.button2);
            this.panel6.Controls.Add(this.btn_deleteLine);
            this.panel6.Controls.Add(this.label3);
            this.panel6.Controls.Add(this.btn_replenish);
            this.panel6.Controls.Add(this.label1);
            this.panel6.Controls.Add(this.btn_Calc);
            this.panel6.Controls.Add(this.label2);
            this.panel6.Controls.Add(this.bt_tools);
            this.panel6.Controls.Add(this.tx_Height);
            this.panel6.Controls.Add(this.btn_AddRow);
            this.panel6.Controls.Add(this.tx_PreData);
            this.panel6.Controls.Add(this.button9);
            this.panel6.Controls.Add(this.txt_Multiple);
            this.panel6.Controls.Add(this.ck_TopMost);
            this.panel6.Controls.Add(this.btn_GetLoopName);
            this.panel6.Controls.Add(this.comboBox1);
            this.panel6.Controls.Add(this.btn_GetEleName);
            this.panel6.Controls.Add(this.bt_Save);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(584, 62);
            this.panel6.TabIndex = 0;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(442, 32);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(41, 23);
            this.button3.TabIndex = 17;
            this.button3.Text = "视口";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(391, 32);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(51, 23);
            this.button5.TabIndex = 15;
            this.button5.Text = "跨层点";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(483, 32);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(41, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "标记";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.btn_mark);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 586);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(746, 20);
            this.panel2.TabIndex = 13;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, -2);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.Size = new System.Drawing.Size(746, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.splitContainer1);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(746, 586);
            this.panel8.TabIndex = 14;
            // 
            // contextMenuStrip_配电箱
            // 
            this.contextMenuStrip_配电箱.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加配电箱ToolStripMenuItem,
            this.重命名配电箱ToolStripMenuItem,
            this.删除配电箱ToolStripMenuItem,
            this.复制配电箱ToolStripMenuItem,
            this.移入其他系统ToolStripMenuItem,
            this.调整配电箱顺序ToolStripMenuItem,
            this.转到大表ToolStripMenuItem,
            this.toolStripMenuItem12,
            this.不计配电箱ToolStripMenuItem,
            this.取消不计配电箱ToolStripMenuItem,
            this.toolStripSeparator2,
            this.toolStripMenuItem15,
            this.toolStripMenuItem17});
            this.contextMenuStrip_配电箱.Name = "contextMenuStrip1";
            this.contextMenuStrip_配电箱.Size = new System.Drawing.Size(161, 258);
            // 
            // 添加配电箱ToolStripMenuItem
            // 
            this.添加配电箱ToolStripMenuItem.Name = "添加配电箱ToolStripMenuItem";
            this.添加配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.添加配电箱ToolStripMenuItem.Text = "添加配电箱";
            this.添加配电箱ToolStripMenuItem.Click += new System.EventHandler(this.添加配电箱ToolStripMenuItem_Click);
            // 
            // 重命名配电箱ToolStripMenuItem
            // 
            this.重命名配电箱ToolStripMenuItem.Name = "重命名配电箱ToolStripMenuItem";
            this.重命名配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.重命名配电箱ToolStripMenuItem.Text = "重命名配电箱";
            this.重命名配电箱ToolStripMenuItem.Click += new System.EventHandler(this.重命名配电箱ToolStripMenuItem_Click);
            // 
            // 删除配电箱ToolStripMenuItem
            // 
            this.删除配电箱ToolStripMenuItem.Name = "删除配电箱ToolStripMenuItem";
            this.删除配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除配电箱ToolStripMenuItem.Text = "删除配电箱";
            this.删除配电箱ToolStripMenuItem.Click += new System.EventHandler(this.删除配电箱ToolStripMenuItem_Click);
            // 
            // 复制配电箱ToolStripMenuItem
            // 
            this.复制配电箱ToolStripMenuItem.Name = "复制配电箱ToolStripMenuItem";
            this.复制配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.复制配电箱ToolStripMenuItem.Text = "复制配电箱";
            this.复制配电箱ToolStripMenuItem.Click += new System.EventHandler(this.复制配电箱ToolStripMenuItem_Click);
            // 
            // 移入其他系统ToolStripMenuItem
            // 
            this.移入其他系统ToolStripMenuItem.Name = "移入其他系统ToolStripMenuItem";
            this.移入其他系统ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.移入其他系统ToolStripMenuItem.Text = "移入其他系统";
            this.移入其他系统ToolStripMenuItem.Click += new System.EventHandler(this.移入其他系统ToolStripMenuItem_Click);
            // 
            // 调整配电箱顺序ToolStripMenuItem
            // 
            this.调整配电箱顺序ToolStripMenuItem.Name = "调整配电箱顺序ToolStripMenuItem";
            this.调整配电箱顺序ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.调整配电箱顺序ToolStripMenuItem.Text = "调整配电箱顺序";
            this.调整配电箱顺序ToolStripMenuItem.Click += new System.EventHandler(this.调整配电箱顺序ToolStripMenuItem_Click);
            // 
            // 转到大表ToolStripMenuItem
            // 
            this.转到大表ToolStripMenuItem.Name = "转到大表ToolStripMenuItem";
            this.转到大表ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.转到大表ToolStripMenuItem.Text = "转到大表";
            this.转到大表ToolStripMenuItem.Click += new System.EventHandler(this.转到大表ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(157, 6);
            // 
            // 不计配电箱ToolStripMenuItem
            // 
            this.不计配电箱ToolStripMenuItem.Name = "不计配电箱ToolStripMenuItem";
            this.不计配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.不计配电箱ToolStripMenuItem.Text = "不计配电箱";
            this.不计配电箱ToolStripMenuItem.Click += new System.EventHandler(this.不计配电箱ToolStripMenuItem_Click);
            // 
            // 取消不计配电箱ToolStripMenuItem
            // 
            this.取消不计配电箱ToolStripMenuItem.Name = "取消不计配电箱ToolStripMenuItem";
            this.取消不计配电箱ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.取消不计配电箱ToolStripMenuItem.Text = "取消不计配电箱";
            this.取消不计配电箱ToolStripMenuItem.Click += new System.EventHandler(this.取消不计配电箱ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(157, 6);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem15.Text = "展开所有";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.展开所有ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem17.Text = "折叠所有";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.折叠所有ToolStripMenuItem_Click);
            // 
            // 强电计算窗口
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(746, 606);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "强电计算窗口";
            this.Text = "     ";
            this.Activated += new System.EventHandler(this.强电计算窗口_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EleForm_FormClosing);
            this.Load += new System.EventHandler(this.强电计算窗口_Load);
            this.contextMenuStrip_系统图分部.ResumeLayout(false);
            this.contextMenuStrip_InsertLine.ResumeLayout(false);
            this.contextMenuStrip_Multiple.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_data)).EndInit();
            this.contextMenuStrip_DGV.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Result)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.contextMenuStrip_配电箱.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
