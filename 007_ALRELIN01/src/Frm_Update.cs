/*
 * Builds a fixed, in-memory release history and shows it in the form's tab control, one tab per
 * release key, with a footer label that credits the team and gives a date. The load handler fills
 * one list of Model records. Each record holds a release key, a date parsed from text, a category
 * and a description. The handler then passes the whole list to LoadTabPages, which sorts and
 * groups it by release key (highest key first) and then by category. It writes numbered, dated
 * lines into one docked ListBox per tab. The form also implements two message-filter callbacks
 * whose return codes follow the OLE message-filter contract, next to an ole32
 * CoRegisterMessageFilter import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_Update : Form, IMessageFilter
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Receives one TabPage per distinct release key; LoadTabPages appends them in descending
        /// key order, so the first page is the highest key.
        /// </summary>
        private TabControl tabControl1;
        private Panel panel1;
        /// <summary>
        /// Footer label; its text is set at the end of Frm_Update_Load from maxdate, after the tabs
        /// are built.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Fills the list, then renders it. LoadTabPages re-sorts everything, so entries can be
        /// added in any order, and the source is laid out by category rather than by release; the
        /// display regroups them by release key first. If DateTime.Parse rejects a date string, the
        /// Model constructor throws and ends the handler before any tab or footer text is set.
        /// </summary>
        public Frm_Update()
        {
            InitializeComponent();
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
        }

        private void Frm_Update_Load(object sender, EventArgs e)
        {
            // There is no de-duplication: two identical entries with the same key and category
            // both appear, each with its own number.
            List<Model> list = new List<Model>();
          
            // Arguments are release key, date text, category and description. LoadTabPages matches
            // the key by exact string equality, so a key that differs by even one character opens
            // a separate tab.
            list.Add(new Model("18.03.09.1409", "2018-3-7", typeenum.Bug修复, "大表-汇总表-明细表-解决手写数据不能定位的问题。"));
            list.Add(new Model("18.03.09.1409", "2018-3-5", typeenum.Bug修复, "通风-小表-增删改-解决删除失败的问题。"));
            list.Add(new Model("18.03.09.1409", "2018-3-5", typeenum.Bug修复, "通风-小表-解决 手动新建的规格写入数据没有部位 导致提交不了数据 的问题。"));
            list.Add(new Model("18.03.09.1409", "2018-3-5", typeenum.Bug修复, "大表-汇总表-明细表-筛选结果集的列宽调增。"));
            list.Add(new Model("18.03.09.1409", "2018-3-5", typeenum.Bug修复, "大表-汇总表-明细表-修改筛选计算式。"));      
            list.Add(new Model("18.03.09.1409", "2018-3-5", typeenum.Bug修复, "小表-电气-解决给复制的计算式做CAD操作时抛异常的问题。"));

            // A new key starts a new tab; the blank lines between blocks here have no effect on
            // grouping, which depends only on the key string.
            list.Add(new Model("18.03.28.0908", "2018-3-14", typeenum.Bug修复, "小表-电气-解决切换配电箱时数据丢失的问题。"));
            // Dates within one key need not be equal or in order; they only decide the order of
            // entries inside their category heading.
            list.Add(new Model("18.03.28.0908", "2018-3-16", typeenum.Bug修复, "小表-电气-解决双击重命名的框框看不见的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-16", typeenum.Bug修复, "小表-给排水-解决增删改窗口中删除附属工程时报错的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.Bug修复, "大表-对账分析表-解决没有数据时点击功能按钮抛异常的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.Bug修复, "大表-计算式、分系统表-解决小表没有数据时，计算式表、分系统为空的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.Bug修复, "小表-通风排烟-解决通风材质不能重命名的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-22", typeenum.Bug修复, "小表-电气层高老是变的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.Bug修复, "大表-解决电气配管没有倍数的问题。"));
            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.Bug修复, "小表-解决通风的步骤问题。"));



            list.Add(new Model("18.04.13.1435", "2018-4-1", typeenum.Bug修复, "小表-打开增删改界面自动显示当前项目名称的数据。"));
            list.Add(new Model("18.04.13.1435", "2018-4-2", typeenum.Bug修复, "大表-解决通风汇总查找不到数据源的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-2", typeenum.Bug修复, "大表-解决汇总表删除不了给排水的空数据的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.Bug修复, "大表-解决分系统中双击别的系统数据定位到给排水中。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.Bug修复, "小表-电气-解决删除配电箱后列宽不对的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-9", typeenum.Bug修复, "小表-工具箱-解决打开了多个工具箱的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-9", typeenum.Bug修复, "小表-解决通风双击单元格没有放大框的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.Bug修复, "小表-解决通风规格按F4没有添加规格的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.Bug修复,"小表-解决给排水计算式控件乱序的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.Bug修复, "小表-给排水-解决步骤顺序的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.Bug修复, "大表-对账分析表-解决汇总时，对账分析表中没有确认工程量的数据会丢失的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.Bug修复, "大表-文件拷贝-解决新计算式数据对应不上的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.Bug修复, "小表-通风-解决切换材质时把上一个材质的规格带过来的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.Bug修复, "小表-通风-解决复制修改时候报错的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.Bug修复, "大表-解决矩形风管无法定位到计算式的问题。"));
            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.Bug修复, "小表-解决通风切换材质导致数据丢失的问题。"));



            list.Add(new Model("18.04.25.0930", "2018-4-23", typeenum.Bug修复, "小表-电气-解决在末端上读取回路时添加行的问题。"));
            list.Add(new Model("18.04.25.0930", "2018-4-25", typeenum.Bug修复, "小表-阀门中按F4读取新规格因没有计算式报错的问题。"));
            list.Add(new Model("18.04.25.0930", "2018-4-25", typeenum.Bug修复, "大表-解决点击刷新后对账分析表的数据丢失的问题。"));
            list.Add(new Model("18.04.25.0930", "2018-4-25", typeenum.Bug修复, "大表-查找，解决筛选“.”时报错的问题。"));

            list.Add(new Model("18.05.08.1518", "2018-4-28", typeenum.Bug修复, "小表-解决附属工程数据在小表对应不上的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-4-28", typeenum.Bug修复, "大表-对账分析表，解决点最后一行的名称时没反应的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-5-3", typeenum.Bug修复, "小表-通风-解决F2点个数后没有步骤的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-5-3", typeenum.Bug修复, "大表-解决导入文件后的大系统不能右键删除的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-5-3", typeenum.Bug修复, "小表-通风-读取设备，解决计算式的量没有乘倍数的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-5-3", typeenum.Bug修复, "小表-通风-读取设备，解决新规格没有编码的问题。"));
            list.Add(new Model("18.05.08.1518", "2018-5-8", typeenum.Bug修复, "小表-解决电气的大表数据不能定位到小表数据的问题。"));

            list.Add(new Model("18.05.20.2234", "2018-5-10", typeenum.Bug修复, "解决电气中的配电箱有“灯具”时，小表看不到配电箱的问题。"));
            list.Add(new Model("18.05.20.2234", "2018-5-14", typeenum.Bug修复, "解决灯具不能导文件的问题。"));
            list.Add(new Model("18.05.20.2234", "2018-5-17", typeenum.Bug修复, "解决通风数据丢失的问题，待测。"));
            list.Add(new Model("18.05.20.2234", "2018-5-17", typeenum.Bug修复, "小表-水、桥架，解决添加规格位置不对的问题-延伸问题：解决导入水或桥架的数据错位的问题。"));

            list.Add(new Model("18.05.29.1817", "2018-5-21", typeenum.Bug修复, "电气-解决点击单元格没有带查询值的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-21", typeenum.Bug修复, "桥架-解决F4读取项目名称后没有清空计算式的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-22", typeenum.Bug修复, "解决电气不能导入文件的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-25", typeenum.Bug修复, "解决通风F4不能读取规格的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决通风顺序问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决-关闭单个文件又删除文件，过5分钟报错的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决通风修改规格报错的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决电气计算式加号的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决桥架修改规格后数据迁移有误的问题。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.Bug修复, "解决电气复制配电箱后数据有误的问题。"));

            list.Add(new Model("18.06.05.1817", "2018-6-1", typeenum.Bug修复, "解决双击单元格输入的数字反查不到的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-大表没有外墙扣减部分的减号的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-外墙的明细数据不能定位到计算式表的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-通风F4读取规格报错的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-工具箱打开的多个的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-电气代码整理后起点保存不了的问题。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.Bug修复, "解决-双击框中的F1和F2反查不了的问题。"));

            list.Add(new Model("18.06.14.1709", "2018-6-4", typeenum.Bug修复, "解决-不能导入外墙数据的问题"));
            list.Add(new Model("18.06.14.1709", "2018-6-7", typeenum.Bug修复, "解决-起点、终点和选线不能反查到CAD的问题。"));
            list.Add(new Model("18.06.14.1709", "2018-6-8", typeenum.Bug修复, "解决-反查时打开了多个图纸空间窗口的问题。"));
            list.Add(new Model("18.06.14.1709", "2018-6-11", typeenum.Bug修复, "解决-双击不同的项目的通风数据定位时数据重复的问题。"));
            list.Add(new Model("18.06.14.1709", "2018-6-11", typeenum.Bug修复, "解决-通风的汇总表数据和明细表数据对不上的问题。"));
            list.Add(new Model("18.06.14.1709", "2018-6-11", typeenum.Bug修复, "解决-电气的汇总表数据和明细表数据对不上的问题。"));

            list.Add(new Model("18.06.28.1438", "2018-6-19", typeenum.Bug修复, "解决-电气增删改后，小表选中最后一个系统的问题。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.Bug修复, "解决-对账分析表：插入数据时报错的问题。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.Bug修复, "解决-对账分析表：输入工程量后修改名称错误的问题。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.Bug修复, "解决-通风读设备时，新规格为空也能保存的问题。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.Bug修复, "解决-灯具：修改数据后，按钮没有变色的问题。"));

            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.Bug修复, "汇总表-选择编码 解决外墙汇总没有编码的问题（开发环境）。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.Bug修复, "通风排烟-读取规格 解决总工程量不对的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.Bug修复, "小表-给排水 解决没有项目名称时候修改复制的材质会报错的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.Bug修复, "小表-给排水 解决修改材质名称提示重复后点否也会改名称的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.Bug修复, "小表-给排水 解决修改规格后数据错位的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-4", typeenum.Bug修复, "解决桥架点击保存后，项目名称看不到的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-5", typeenum.Bug修复, "解决电气配线汇总问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.Bug修复, "解决给排水和桥架中迁移数据有误的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.Bug修复, "解决电气修改名称后保存不了的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.Bug修复, "解决灯具在大表中没有括号的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.Bug修复, "解决电气小表中配电箱没有排序的问题。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.Bug修复, "解决桥架修改不了材质的问题。"));

            list.Add(new Model("18.07.18.0922", "2018-7-10", typeenum.Bug修复, "解决删除弱电系统在新建后数据还在的问题。"));
            list.Add(new Model("18.07.18.0922", "2018-7-18", typeenum.Bug修复, "解决弱电的复制粘贴数据没有保存的问题。"));
            list.Add(new Model("18.07.18.0922", "2018-7-18", typeenum.Bug修复,"解决明细表筛选关键字没有数据的问题。"));
       

            list.Add(new Model("18.07.31.0023", "2018-7-19", typeenum.Bug修复, "解决新建文件报错的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-19", typeenum.Bug修复, "解决电气大表乘倍数的相关问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "弱电小表-解决没有打开CAD时F1、F2和F4的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "弱电小表-解决修改规格时，点击单元格的错误问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决弱电添加规格报错的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决弱电修改规格没有编码的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决 对自己或客户排序后，保存数据按钮变了 的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决 弱电非线材部分的步骤序号 的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决 对账分析表的序号有误 的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.Bug修复, "解决 弱电序号 的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-23", typeenum.Bug修复, "解决弱电输入量后材质图标没有变色的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-24", typeenum.Bug修复, "解决删除系统数据时报错的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-25", typeenum.Bug修复, "解决弱电的非线材部分不能转到大表的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-25", typeenum.Bug修复, "解决大表中灯具没有反查信息的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-25", typeenum.Bug修复, "解决弱电序号的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-25", typeenum.Bug修复, "解决通风点击材质自动添加行的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.Bug修复, "解决电气单元格单击编辑时候不能选中修改的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.Bug修复, "解决通风、强电和弱电的单元格最后一个数不能反查的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.Bug修复, "解决电气配电箱的顺序问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.Bug修复, "解决切换文件时点击索引器报错的问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.Bug修复, "解决电气重复配电汇总问题。"));
          
            

            list.Add(new Model("18.08.12.1634", "2018-7-31", typeenum.Bug修复, "解决通风不同系统相同项目时候汇总错误的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-7-31", typeenum.Bug修复, "解决弹框时点击叉叉不对的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-7-31", typeenum.Bug修复, "解决桥架反查信息有误的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-7-31", typeenum.Bug修复, "解决给排水和电气手写数据反查的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.Bug修复, "解决给排水复制材质右键 少了 新增材质。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.Bug修复, "解决复制数据后迁移的数据问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.Bug修复, "解决通风规格列上输入数据向CAD里写了数据的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.Bug修复, "解决给排水一个规格下多行计算式的迁移问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.Bug修复, "解决导入文件时候修改材质后，打开小表的材质不全的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.Bug修复, "解决程序关不了的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-3", typeenum.Bug修复, "解决先打开软件，再直接双击数据文件会卡死的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-8", typeenum.Bug修复, "解决导入文件时选择文件后直接关闭，数据不对的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-8", typeenum.Bug修复, "解决通风、电气、弱电窗体关闭后也会定时提示保存的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.Bug修复, "解决电缆头因少空格没有编码的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.Bug修复, "解决删除弱电大系统灯具部分没有删掉的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.Bug修复, "解决刷新数据时，汇总表没有提示刷新的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.Bug修复, "解决替换模板预留没有替换的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-10", typeenum.Bug修复, "解决关闭弱电窗口时没有提示保存灯具部分的数据。"));
            list.Add(new Model("18.08.12.1634", "2018-8-10", typeenum.Bug修复, "解决明细表中替换计算式报错的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-10", typeenum.Bug修复, "解决弱电的灯具部分没有定位到弱电的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-12", typeenum.Bug修复, "优化电气和弱电的倍数问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-12", typeenum.Bug修复, "解决升级文件时灯具丢数据的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-12", typeenum.Bug修复, "解决读取设备中不能修改规格的问题。"));
            list.Add(new Model("18.08.12.1634", "2018-8-12", typeenum.Bug修复, "增加取消只计配管的功能。"));
            // Follows the previous release's entries with no blank line between them; this still
            // starts a different tab because only the key value groups entries.
            list.Add(new Model("18.08.23.2127", "2018-8-13", typeenum.Bug修复, "解决弱电灯具材质没有图标的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-16", typeenum.Bug修复, "解决通风有相同材质的问题和有相同材质时大表定位不到小表的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.Bug修复, "解决汇总表定位到其他大表时报错的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.Bug修复, "解决喷淋识别再次保存数据重复的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.Bug修复, "解决给排水中，隐藏材质后，双击大表定位到小表无效的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.Bug修复, "解决电气不能合并汇总的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.Bug修复, "解决喷淋识别中修改名称，原数据没有清空的问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.Bug修复, "解决配电箱的层高问题。"));

            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.Bug修复, "解决水（风等）的复制数据时选择一个工程名称没有带到目标名称中的问题。"));
            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.Bug修复, "解决水、风、桥架、外墙的项目名称为空的问题。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.Bug修复, "解决弱电点位在大表显示错误的问题。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.Bug修复, "解决灯具中添加列后自动排序的问题。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.Bug修复, "解决电气导入文件重复配电箱的问题。"));





            #region 新功能




            // New-feature entries reuse the release keys of the bug fixes above, so they land in
            // the same tabs. They get their own heading after the bug-fix block because
            // typeenum.新功能 has the larger underlying value (2 against 1).
            list.Add(new Model("18.03.09.1409", "2018-3-6", typeenum.新功能, "给排水、桥架一对一调整。"));
            list.Add(new Model("18.03.09.1409", "2018-3-6", typeenum.新功能, "大表-检查数据完整性(目前支持给排水、通风、桥架)。"));
            list.Add(new Model("18.03.09.1409", "2018-3-7", typeenum.新功能, "大表-导入文件数据-新增了 导入手写数据 的功能。"));
            list.Add(new Model("18.03.09.1409", "2018-3-7", typeenum.新功能, "大表-导入文件数据-导入手写数据-新增了 右键查看数据来源 的功能。"));






            list.Add(new Model("18.03.28.0908", "2018-3-16", typeenum.新功能, "小表-给排水可以手动添加计算式。"));
            list.Add(new Model("18.03.28.0908", "2018-3-19", typeenum.新功能, "大表分系统和小表水风桥架的复制数据调整。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.新功能, "小表-电气-复制配电箱功能。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.新功能, "大表-点击刷新按钮，刷新计算式、分系统、汇总表和对账分析表。"));
            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.新功能, "小表-通风添加10分钟提示保存的功能。"));
            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.新功能, "小表-给排水添加在CAD中查找项目名称的功能。"));
            list.Add(new Model("18.03.28.0908", "2018-3-28", typeenum.新功能, "大表-汇总表-外墙汇总。"));

            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.新功能, "小表-电气加预留字段。"));
            list.Add(new Model("18.04.13.1435", "2018-4-9", typeenum.新功能, "小表-添加查找材质双击单元格定位功能。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.新功能, "大表-数据来回定位（支持多选定位）。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.新功能, "分系统表根据做项目的顺序排序项目名称。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.新功能, "小表-修改材质时检测其他工程中是否存在当前材质数据。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.新功能, "小表-桥架-手动添加计算式。"));

            list.Add(new Model("18.04.25.0930", "2018-4-20", typeenum.新功能, "大表-新增合并大系统汇总的功能。"));
            list.Add(new Model("18.04.25.0930", "2018-4-20", typeenum.新功能, "大表-合并定位。"));
            list.Add(new Model("18.04.25.0930", "2018-4-25", typeenum.新功能, "大表-汇总明细表的筛选中增加筛选工程量。"));

            list.Add(new Model("18.05.08.1518", "2018-4-28", typeenum.新功能, "大表-对账分析表，此名称列不可编辑。"));
            list.Add(new Model("18.05.08.1518", "2018-5-2", typeenum.新功能, "大表-导入文件-电气更改表结构支持导入。"));
            list.Add(new Model("18.05.08.1518", "2018-5-3", typeenum.新功能, "大表-导出所有数据。"));
            list.Add(new Model("18.05.08.1518", "2018-5-4", typeenum.新功能, "小表-电气-增加配电箱转到大表的功能。"));
            list.Add(new Model("18.05.08.1518", "2018-5-7", typeenum.新功能, "新增外墙功能。"));
            list.Add(new Model("18.05.08.1518", "2018-5-7", typeenum.新功能, "外墙新增F1~F5快捷键功能（详见快捷键说明）。"));
            

            list.Add(new Model("18.05.20.2234", "2018-5-10", typeenum.新功能, "配电箱可拖拽调整顺序。"));
            list.Add(new Model("18.05.20.2234", "2018-5-17", typeenum.新功能, "小表-电气-增加选择单元格计算结果的功能。"));
           
            list.Add(new Model("18.05.29.1817", "2018-5-21", typeenum.新功能, "电气-新增了整行选中下拉复制的功能。"));
            list.Add(new Model("18.05.29.1817", "2018-5-25", typeenum.新功能, "弱电-大小表数据正常交互（测试阶段）。"));
            list.Add(new Model("18.05.29.1817", "2018-5-28", typeenum.新功能, "弱电-完善规格的增删改功能。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.新功能, "弱电-大表汇总和定位功能完善。"));


            list.Add(new Model("18.06.05.1817", "2018-6-3", typeenum.新功能, "弱电-部位调整。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.新功能, "外墙-增加修改项目数据功能。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.新功能, "反查拆分为每个数字一行。"));

            list.Add(new Model("18.06.14.1709", "2018-6-13", typeenum.新功能, "增加灯具的反查功能。"));
            list.Add(new Model("18.06.14.1709", "2018-6-13", typeenum.新功能, "灯具中没有数据的项目用0补齐。"));

            list.Add(new Model("18.06.28.1438", "2018-6-15", typeenum.新功能, "增加弱电的文件导入功能。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.新功能, "对账分析表：选择单元格时，计算总量。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.新功能, "电气的查询框应该是末端的值。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.新功能, "系统数据迁移。"));
            list.Add(new Model("18.06.28.1438", "2018-6-25", typeenum.新功能, "通风-读设备，表格上增加对行列的增删改功能。"));
            list.Add(new Model("18.06.28.1438", "2018-6-25", typeenum.新功能, "查找-替换计算式，支持替换整个数字。"));
            list.Add(new Model("18.06.28.1438", "2018-6-26", typeenum.新功能, "查找、替换计算式支持全数字匹配。"));
            list.Add(new Model("18.06.28.1438", "2018-6-26", typeenum.新功能, "新增明细表替换计算式功能。"));

            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.新功能, "工具箱-手写数据添加到CAD。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.新功能, "增加电气替换模板的功能。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.新功能, "灯具合计。"));
            list.Add(new Model("18.07.06.1738", "2018-7-2", typeenum.新功能, "电气-小表新增替换计算式的功能。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.新功能, "通风-读取设备功能增加合并选中单元格数据的功能。"));
            list.Add(new Model("18.07.06.1738", "2018-7-4", typeenum.新功能, "增加弱电常用材质。"));
            list.Add(new Model("18.07.06.1738", "2018-7-5", typeenum.新功能, "工具箱提交时提示是否追加重复数据。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.新功能, "通风-镀锌钢板的规格带到软接头中。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.新功能, "右键新建系统时，自动打开小表。"));

            list.Add(new Model("18.07.18.0922", "2018-7-6", typeenum.新功能, "文件增加隐藏系统树的功能。"));
            list.Add(new Model("18.07.18.0922", "2018-7-8", typeenum.新功能, "新增数据汇总的右键刷新功能（可以清理对账分析表数据）。"));
            list.Add(new Model("18.07.18.0922", "2018-7-9", typeenum.新功能, "新增新建大系统功能。"));
            list.Add(new Model("18.07.18.0922", "2018-7-11", typeenum.新功能, "新增通风读取设备的双击放大框的功能。"));
            list.Add(new Model("18.07.18.0922", "2018-7-12", typeenum.新功能, "新增数据文件版本升级功能（设置-文件升级）。"));
            list.Add(new Model("18.07.18.0922", "2018-7-17", typeenum.新功能, "新增强电和弱电的乘倍数功能。"));

            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.新功能, "右键展开所有、折叠所有。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.新功能, "双击大系统定位到对账分析表。"));
            list.Add(new Model("18.07.31.0023", "2018-7-24", typeenum.新功能, "选择编码，增加查找编码功能。"));

            list.Add(new Model("18.07.31.0023", "2018-7-26", typeenum.新功能, "水、桥架、外墙、弱电添加折叠、展开节点和定位到所选材质。"));

            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.新功能, "弱电增加灯具（点位）模块。"));
            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.新功能, "实现弱电的文件导入。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.新功能, "添加、查询材质增加查询规格的功能。"));

            list.Add(new Model("18.08.23.2127", "2018-8-13", typeenum.新功能, "管理员可查看文件信息。"));

            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.新功能, "电气配电箱增加上移上下功能。"));
            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.新功能, "选择编码增加查找材质功能。"));
            list.Add(new Model("18.09.14.1525", "2018-8-29", typeenum.新功能, "大表升序和降序。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.新功能, "弱电的线材部分共用一个起点。"));


            #endregion


            #region 优化




            // Improvement entries use typeenum.优化, whose value 4 is the largest, so their heading
            // comes last in every tab that has any.
            list.Add(new Model("18.03.09.1409", "2018-3-7", typeenum.优化, "大表-索引器-置顶。"));
            list.Add(new Model("18.03.09.1409", "2018-3-8", typeenum.优化, "大表-导入数据-没有手写数据时，不显示 手写数据(0)。"));
            list.Add(new Model("18.03.09.1409", "2018-3-8", typeenum.优化, "小表-给排水/通风排烟/桥架-复制材质(未考虑编码)。"));
            




            list.Add(new Model("18.03.28.0908", "2018-3-14", typeenum.优化, "大表-汇总表和对账分析表合并。"));
            list.Add(new Model("18.03.28.0908", "2018-3-15", typeenum.优化, "大表-对账分析表 刷新时提示是否保存数据。"));
            list.Add(new Model("18.03.28.0908", "2018-3-15", typeenum.优化, "大表-对账分析表 优化点击名称的稳定性。"));
            list.Add(new Model("18.03.28.0908", "2018-3-19", typeenum.优化, "小表-水电风桥架的工具箱优化。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.优化, "大表-汇总-右键删除空数据。"));
            list.Add(new Model("18.03.28.0908", "2018-3-20", typeenum.优化, "大表-汇总-明细-右键筛选计算式转到大表。"));
            list.Add(new Model("18.03.28.0908", "2018-3-22", typeenum.优化, "大表-汇总表-系统间加空行。"));
            list.Add(new Model("18.03.28.0908", "2018-3-22", typeenum.优化, "数据库-框架表调整-给排水中加请输入的规格。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.优化, "大表-汇总表-选择编码添加定位功能。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.优化, "大表-明细表-隐藏列。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.优化, "大表-汇总表-选择编码添加定位功能。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.优化, "大表-汇总表-选择编码-图标调整。"));
            list.Add(new Model("18.03.28.0908", "2018-3-23", typeenum.优化, "小表-电气-图标调整。。"));

            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.优化, "小表-水风桥架双击定位到小表。"));
            list.Add(new Model("18.03.28.0908", "2018-3-26", typeenum.优化, "大表-通风-风口风阀规格排序汇总。"));
            list.Add(new Model("18.03.28.0908", "2018-3-27", typeenum.优化, "小表-水风桥架-切换大系统时默认选中当前项。"));
            list.Add(new Model("18.03.28.0908", "2018-3-27", typeenum.优化, "小表-给排水控件优化。"));
            list.Add(new Model("18.03.28.0908", "2018-3-27", typeenum.优化, "小表-通风排烟-风口风阀规格排序。"));
            list.Add(new Model("18.03.28.0908", "2018-3-27", typeenum.优化, "小表-给排水查询到CAD。"));

            list.Add(new Model("18.04.13.1435", "2018-3-30", typeenum.优化, "大表-删除系统时，汇总表也删除。"));
            list.Add(new Model("18.04.13.1435", "2018-4-1", typeenum.优化, "大表-对账分析表的保存按钮变色并提示。"));
            list.Add(new Model("18.04.13.1435", "2018-4-2", typeenum.优化, "文件-双击ccza文件读取配置文件报错的优化。"));
            list.Add(new Model("18.04.13.1435", "2018-4-2", typeenum.优化, "大表-对账分析表-颜色调整。"));
            list.Add(new Model("18.04.13.1435", "2018-4-3", typeenum.优化, "大表-对账分析表-颜色微调。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.优化, "小表-删除配电箱时给提示。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.优化, "大表-对账分析表-颜色微调。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.优化, "小表-电气-增删改窗口置顶，并选中默认数据。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.优化, "小表-水、风、桥架：添加材质，如果有，直接显示。"));
            list.Add(new Model("18.04.13.1435", "2018-4-4", typeenum.优化, "小表-水、风、桥架：添加材质，添加筛选材质的功能。"));
            list.Add(new Model("18.04.13.1435", "2018-4-8", typeenum.优化, "小表-给排水-界面调整。"));
            list.Add(new Model("18.04.13.1435", "2018-4-8", typeenum.优化, "小表-给排水-计算式不够时自动添加。"));
            list.Add(new Model("18.04.13.1435", "2018-4-8", typeenum.优化, "小表-水、风、桥架：界面压缩。"));
            list.Add(new Model("18.04.13.1435", "2018-4-8", typeenum.优化, "小表-合并 添加和查询材质 功能。"));
            list.Add(new Model("18.04.13.1435", "2018-4-9", typeenum.优化, "小表-常用材质的选择图标优化。"));

            list.Add(new Model("18.04.13.1435", "2018-4-10", typeenum.优化, "大表和小表的项目名称保持一致。"));
            list.Add(new Model("18.04.13.1435", "2018-4-11", typeenum.优化, "小表-通风计算式自动补全括号。"));
            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.优化, "小表-有数据的材质图标更换。"));
            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.优化, "小表-打开时默认置顶。"));

            list.Add(new Model("18.04.13.1435", "2018-4-12", typeenum.优化, "小表大表-汇总表-选择完编码后自动选中下一条数据。"));
            list.Add(new Model("18.04.13.1435", "2018-4-13", typeenum.优化, "读取设备优化。"));


            list.Add(new Model("18.04.25.0930", "2018-4-16", typeenum.优化, "小表-给排水，桥架-优化双击定位。"));
            list.Add(new Model("18.04.25.0930", "2018-4-18", typeenum.优化, "小表-桥架-添加F4读取项目名称。"));
            list.Add(new Model("18.04.25.0930", "2018-4-23", typeenum.优化, "给排水与桥架界面保持同步。"));
            list.Add(new Model("18.04.25.0930", "2018-4-23", typeenum.优化, "对比分析表的序号调整。"));
            list.Add(new Model("18.04.25.0930", "2018-4-24", typeenum.优化, "大表-合并定位。"));

            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-增删改的项目名称与小表同步。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "大表-查找界面关键字调整。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-增删改界面的项目名称与小表保持同步。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-根据项目名称在CAD查找的窗口置顶。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-修改规格为已存在的规格时，定位到该规格。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-新增、查找材质界面，单击材质时将单击的材质带入添加的材质文本框。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-通风，读取设备窗口，支持多选删除（BackSpace键）。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-优化右键材质转到大表。"));
            list.Add(new Model("18.05.08.1518", "2018-4-25", typeenum.优化, "小表-有数据的项更换图标为绿底。"));
            

            list.Add(new Model("18.05.20.2234", "2018-5-11", typeenum.优化, "小表-有数据的项更换图标为绿底。"));
            list.Add(new Model("18.05.20.2234", "2018-5-11", typeenum.优化, "优化多文件的数据稳定性。"));
            list.Add(new Model("18.05.20.2234", "2018-5-17", typeenum.优化, "电气-小表双击后点击其他单元格可直接编辑。"));
          


            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.优化, "通风-读取设备界面关闭时给出是否保存的提示。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.优化, "通风-点击常用材质之前提示保存数据。"));
            list.Add(new Model("18.05.29.1817", "2018-5-29", typeenum.优化, "汇总表的结果保留两位小数。"));





            list.Add(new Model("18.06.05.1817", "2018-6-3", typeenum.优化, "电气，弱电-双击计算式的小框位置、大小调整。"));
            list.Add(new Model("18.06.05.1817", "2018-6-3", typeenum.优化, "弱电-限制规格不能为空。"));
            // The description holds a literal tab character; with the ListBox's default tab stops
            // this moves where the rest of the text and the date column start on this one line.
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.优化, "小表-外墙\t禁用了部位的滚轮。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.优化, "小表-弱电 完善单元格的CAD功能。"));
            list.Add(new Model("18.06.05.1817", "2018-6-4", typeenum.优化, "统一所有小表的快捷键。"));


            list.Add(new Model("18.06.14.1709", "2018-6-7", typeenum.优化, "实现所有系统的大表手写功能。"));
            list.Add(new Model("18.06.14.1709", "2018-6-7", typeenum.优化, "弱电和电气大表手写数据调整。"));
            list.Add(new Model("18.06.14.1709", "2018-6-13", typeenum.优化, "弱电选择非线材时不显示对应的功能。"));


            list.Add(new Model("18.06.28.1438", "2018-6-19", typeenum.优化, "更换弹框的样式。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "桥架：添加材质时，不需要规格。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "灯具：F4读取多个数据，应该在一起。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "外墙：单位默认为“层”"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "发布的版本，右键汇总表不可选择编码。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "外墙的F2改为点个数。"));
            list.Add(new Model("18.06.28.1438", "2018-6-20", typeenum.优化, "电气、弱电单元格样式调整。"));
            list.Add(new Model("18.06.28.1438", "2018-6-26", typeenum.优化, "大表，点击图标打开小表时，默认选择当前选中的系统。"));
            list.Add(new Model("18.06.28.1438", "2018-6-27", typeenum.优化, "灯具窗体大小可变。"));
            list.Add(new Model("18.06.28.1438", "2018-6-27", typeenum.优化, "灯具-材质分类计算式中不显示0数据的项。"));
            list.Add(new Model("18.06.28.1438", "2018-6-27", typeenum.优化, "电气、弱电-查找显示查询的数据条数。"));
            list.Add(new Model("18.06.28.1438", "2018-6-27", typeenum.优化, "电气-读取配电箱去掉“系统”和“系统图”"));
            list.Add(new Model("18.06.28.1438", "2018-6-27", typeenum.优化, "电气、弱电-按空格键执行上一个CAD命令。"));

            list.Add(new Model("18.07.06.1738", "2018-6-28", typeenum.优化, "导入文件，检测材质是否修改。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.优化, "导出文件数据到Excel，不在按系统分选项卡。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.优化, "框架表-去掉 给排水-设备 中 除“304#不锈钢水箱”以外的材质和规格。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.优化, "框架表-重新导入通风系统。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.优化, "明细表-勾选关键字可以看到倍数。"));
            list.Add(new Model("18.07.06.1738", "2018-6-29", typeenum.优化, "桥架-防雷接地按F1和F2后没有水平和垂直。"));
            list.Add(new Model("18.07.06.1738", "2018-6-30", typeenum.优化, "工具箱-功能分类。"));
            list.Add(new Model("18.07.06.1738", "2018-7-2", typeenum.优化, "索引器-定位到任意表。"));
            list.Add(new Model("18.07.06.1738", "2018-7-2", typeenum.优化, "打开的文件，十分钟内没有任何数据修改，则不保存。"));
            list.Add(new Model("18.07.06.1738", "2018-7-2", typeenum.优化, "优化大表查找替换电气数据的计算式。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.优化, "框架表-重新导入材质和规格。"));
            list.Add(new Model("18.07.06.1738", "2018-7-3", typeenum.优化, "选择编码-灯具和外墙不显示规格（开发环境）。"));
            list.Add(new Model("18.07.06.1738", "2018-7-4", typeenum.优化, "框架表-重新导入材质和规格。"));
            list.Add(new Model("18.07.06.1738", "2018-7-4", typeenum.优化, "完善汇总计算弱电编码。"));
            list.Add(new Model("18.07.06.1738", "2018-7-4", typeenum.优化, "强电、弱电 双击框调整。"));
            list.Add(new Model("18.07.06.1738", "2018-7-6", typeenum.优化, "灯具计算式自动匹配半边括号。"));            

            list.Add(new Model("18.07.18.0922", "2018-7-8", typeenum.优化, "优化了对账分析表的数据和序号。"));           
            list.Add(new Model("18.07.18.0922", "2018-7-11", typeenum.优化, "灯具垂直高度部分去掉下拉框。"));
            list.Add(new Model("18.07.18.0922", "2018-7-12", typeenum.优化, "通风读设备，优化双击放大框。"));
            list.Add(new Model("18.07.18.0922", "2018-7-16", typeenum.优化, "优化灯具的数据稳定。"));
            list.Add(new Model("18.07.18.0922", "2018-7-16", typeenum.优化, "优化灯具的大表间定位功能。"));
            
            // Comes before the next entry in the source but carries the later date, so within its
            // tab and category it is shown after that entry. Display order follows the date, not
            // the order of these Add calls.
            list.Add(new Model("18.07.31.0023", "2018-7-30", typeenum.优化, "电气、弱电复制计算式到别的配电箱、线材时复制模板。"));
            list.Add(new Model("18.07.31.0023", "2018-7-19", typeenum.优化, "强电、弱电生成末端负荷。"));

            
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.优化, "弱电，计算步骤同通风计算方式。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.优化, "弱电的非线材部分同风通风在大表显示。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.优化, "弱电小表-非线材部分名称列加宽，计算式减少。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.优化, "弱电非线材的材质禁止拖动。"));
            list.Add(new Model("18.07.31.0023", "2018-7-20", typeenum.优化, "删除计算式时同步删除步骤。"));
            list.Add(new Model("18.07.31.0023", "2018-7-24", typeenum.优化, "灯具列名重复的大表显示问题。"));
            list.Add(new Model("18.07.31.0023", "2018-7-24", typeenum.优化, "大表汇总效率优化。"));
            list.Add(new Model("18.07.31.0023", "2018-7-26", typeenum.优化, "弱电的回路和楼层调整。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.优化, "灯具小表增加倍数层，CAD标注时列头自动加层。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.优化, "大表数据源中电气筛选计算式的数据源列显示配电箱。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.优化, "明细表点击筛选计算式定位到数据源。"));
            list.Add(new Model("18.07.31.0023", "2018-7-27", typeenum.优化, "多个文件之间的小表操作调整。"));
            list.Add(new Model("18.07.31.0023", "2018-7-30", typeenum.优化, "优化数据之间的定位，定位到数据行。"));
            list.Add(new Model("18.07.31.0023", "2018-7-30", typeenum.优化, "更换通风计算编码的方式。"));
            




            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "给排水计算式大小可以自行调整。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "调整大系统顺序。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "删除系统时，提示小表也关闭。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "重新对迁移数据的材质分类排序。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "转到大表时置顶。"));
            list.Add(new Model("18.08.12.1634", "2018-8-1", typeenum.优化, "电气和弱电复制计算式不带反查信息。"));
            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.优化, "优化了查看明细表。"));
            list.Add(new Model("18.08.12.1634", "2018-8-2", typeenum.优化, "优化了合并大系统汇总。"));
            list.Add(new Model("18.08.12.1634", "2018-8-3", typeenum.优化, "优化了所有小表的CAD操作置顶功能。"));
            list.Add(new Model("18.08.12.1634", "2018-8-3", typeenum.优化, "关闭文件时，对应该文件的所有小表都关闭。"));
            list.Add(new Model("18.08.12.1634", "2018-8-8", typeenum.优化, "修改程序的权限为管理员。"));
            list.Add(new Model("18.08.12.1634", "2018-8-8", typeenum.优化, "优化供水和排水的迁移数据。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.优化, "供水、排水无法迁移至风口风阀中。"));
            list.Add(new Model("18.08.12.1634", "2018-8-9", typeenum.优化, "报错后程序不会崩，但会有提示音和日志。"));
            
            list.Add(new Model("18.08.23.2127", "2018-8-13", typeenum.优化, "所有对话框模式的窗体（ShowDialog）置顶。"));
            list.Add(new Model("18.08.23.2127", "2018-8-13", typeenum.优化, "弱电小表，名称不是空，但计算式是空的 也保存。"));
            list.Add(new Model("18.08.23.2127", "2018-8-13", typeenum.优化, "优化创建Bll时影响的效率问题。"));
            list.Add(new Model("18.08.23.2127", "2018-8-15", typeenum.优化, "小表增加、查询材质支持规格的定位。"));
            list.Add(new Model("18.08.23.2127", "2018-8-16", typeenum.优化, "电气替换模板可以精确替换。"));
            list.Add(new Model("18.08.23.2127", "2018-8-20", typeenum.优化, "喷淋识别中，管道的部位修改为支管水平，同时加上部位序号。"));
            list.Add(new Model("18.08.23.2127", "2018-8-21", typeenum.优化, "优化喷淋的大小表交互。"));
            list.Add(new Model("18.08.23.2127", "2018-8-21", typeenum.优化, "重写明细表给排水、桥架、外墙的替换计算式。"));
            list.Add(new Model("18.08.23.2127", "2018-8-21", typeenum.优化, "重写明细表电气的替换计算式。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.优化, "重写大表查询功能-支持水、风、桥架的查询。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.优化, "重写大表查询功能-支持电气的查询。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.优化, "重写大表查询功能-优化替换功能。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.优化, "水、桥架小表一对一部分点击单元格自动跳转到对应的规格。"));
            list.Add(new Model("18.08.23.2127", "2018-8-22", typeenum.优化, "添加相同系统时也打开对应小表。"));

            list.Add(new Model("18.09.14.1525", "2018-8-24", typeenum.优化, "大表替换计算式支持多种查询方式。"));
            list.Add(new Model("18.09.14.1525", "2018-8-27", typeenum.优化, "优化电气的复制粘贴数据。"));
            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.优化, "导出到Excel分类。"));
            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.优化, "灯具界面实现添加、插入多行或多列 的功能。"));
            list.Add(new Model("18.09.14.1525", "2018-8-28", typeenum.优化, "电气-非回路列，回路有值时不覆盖。"));
            list.Add(new Model("18.09.14.1525", "2018-8-29", typeenum.优化, "灯具、弱电灯具-F4读完后跳至下一行。"));
            list.Add(new Model("18.09.14.1525", "2018-8-29", typeenum.优化, "CAD默认颜色属性。"));
            list.Add(new Model("18.09.14.1525", "2018-8-29", typeenum.优化, "倍数可点个数。"));
            list.Add(new Model("18.09.14.1525", "2018-8-30", typeenum.优化, "更换强电和弱电的模板。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.优化, "新增程序退出提示功能。"));
            list.Add(new Model("18.09.14.1525", "2018-8-31", typeenum.优化, "导文件前自动备份。"));

            // Formats the current local time in the same dotted, fixed-width layout as the
            // hard-coded keys: two-digit year, month, day, then 24-hour hours and minutes. The
            // entries that use it form a tab whose caption changes with every minute at which the
            // window is opened. Comparison is character by character on equal-width fields, so
            // this tab sorts ahead of every hard-coded key whenever the clock reads later than all
            // of them.
            string now = DateTime.Now.ToString("yy.MM.dd.HHmm");
            // These four entries share the now key, so they all appear in that one tab under their
            // categories; their dates are fixed text and do not depend on the key.
            list.Add(new Model(now, "2018-9-18", typeenum.新功能, "实现弱电交换机功能。"));
            list.Add(new Model(now, "2018-9-18", typeenum.优化, "弱电中取消 常用材质、选择图元和数据功能。"));
            list.Add(new Model(now, "2018-10-18", typeenum.新功能, "增加附属工程功能-给排水。"));
            // maxdate does two jobs: it is the date of the catch-all entry below and the date
            // printed in the footer, so changing it moves both.
            var maxdate = list.Max(predicate => predicate.date);
            // Formatting with yyyy-MM-dd gives a numeric year-month-day string that the Model
            // constructor hands to DateTime.Parse.
            list.Add(new Model(now, maxdate.ToString("yyyy-MM-dd"), typeenum.Bug修复, "解决其他已知问题。"));

            #endregion




            // Called after the last Add, so the tabs reflect the complete list; an entry added
            // after this call would not be shown.
            LoadTabPages(list);

            // Runs after the tabs are built. The pattern yyyy年MM月dd日 writes the year, month and
            // day as zero-padded numbers, each followed by its CJK unit character, after the
            // credit text and two spaces.
            this.label1.Text = "《承承众安》开发团队  " + maxdate.ToString("yyyy年MM月dd日");
        }

        /// <summary>
        /// Turns the flat list into tabs. The outer loop creates one TabPage per release key,
        /// highest first. The inner loop writes one heading per category in that release, in enum
        /// value order, each followed by its entries numbered from 1 and a blank separator line.
        /// All lines of a release go into a single ListBox, so each tab is one scrollable list.
        /// </summary>
        private void LoadTabPages(List<Model> list)
        {
            // OrderByDescending sorts by key string with the default comparer, and GroupBy keeps
            // groups in order of first appearance, so the groups already come out in descending
            // key order and need no second sort. Every key uses fixed-width numeric fields, so
            // string order equals numeric order: a key whose second field is 10 sorts above one
            // whose second field is 09, decided at that field's first character.
            foreach (var v in list.OrderByDescending(predicate => predicate.versionnum).GroupBy(predicate => predicate.versionnum))
            {
                // The tab caption is the release key text itself, with no reformatting.
                TabPage page = new TabPage();
                page.Text = v.Key;
                // One ListBox per tab collects the lines of every category of this release; its
                // font and docking are set only after all categories are written.
                ListBox lbx = new ListBox();
                // OrderBy on typeenum compares underlying values, so headings appear as bug fixes
                // (1), new features (2), then improvements (4). A category with no entries in this
                // release produces no heading, because GroupBy only yields non-empty groups.
                foreach (var item in v.OrderBy(predicate => predicate.type).GroupBy(predicate => predicate.type))
                {



                    // Produces "number.description<TAB>date"; the tab character relies on the
                    // ListBox expanding tabs so the dates line up in a column.
                    var s = "{0}.{1}\t{2}";
                    // Reset for each category, so numbering runs per heading, not per tab: the
                    // third bug fix and the third new feature in the same tab both read 3.
                    var index = 1;

                    // item.Key is the enum value, so the heading is the enum member's name
                    // followed by a colon.
                    lbx.Items.Add(item.Key + ":");


                    // LINQ OrderBy is stable and each call re-sorts the previous result, so the
                    // last call sets the main order. Entries are sorted by date, ties are broken
                    // by description length, and any remaining ties by description text. Example:
                    // two same-date entries with texts of 12 and 20 characters are listed 12
                    // first; two same-date texts of equal length fall back to string comparison.
                    foreach (var item2 in item.OrderBy(predicate => predicate.text).OrderBy(predicate => predicate.text.Length).OrderBy(predicate => predicate.date))
                    {
                        // index++ yields the current number and then advances it, so the first
                        // entry prints 1 and the second 2. ToShortDateString drops the time part
                        // and lays out the date by the current culture's settings.
                        lbx.Items.Add(string.Format(s, index++, item2.text, item2.date.ToShortDateString()));
                    }
                    page.Controls.Add(lbx);

                    // An empty item after each category's block separates it from the next
                    // heading; the last block of a tab also ends with one empty line.
                    lbx.Items.Add(string.Empty);
                }


                // Bold 12-point font in the named CJK family, set after the items are added; the
                // ListBox applies it to every line, headings included.
                lbx.Font = new Font("新宋体", 12f, FontStyle.Bold);
                // Fill docking makes the list cover the whole tab page and resize with it.
                lbx.Dock = DockStyle.Fill;
                // Pages are appended in loop order, which keeps the descending key order from the
                // outer query.
                tabControl1.TabPages.Add(page);
            }
        }

        #region
        /// <summary>
        /// Categories of a release entry. The underlying values decide heading order in
        /// LoadTabPages, lowest first. UnKnow is the enum's zero value, which is what a Model's
        /// type holds when nothing assigns it, as after the parameterless constructor.
        /// </summary>
        private enum typeenum
        {
            /// <summary>
            /// 未知
            /// </summary>
            UnKnow = 0,
            /// <summary>
            /// Bug修复
            /// </summary>
            Bug修复 = 1,
            /// <summary>
            /// 新功能
            /// </summary>
            新功能 = 2,
            /// <summary>
            /// 优化
            /// </summary>
            优化 = 4,

        }
        partial class Model
        {
            /// <summary>
            /// Parsed date; only its date part is displayed, and it is the main sort key within a
            /// category.
            /// </summary>
            private DateTime _date;
            /// <summary>
            /// Category; it picks the heading an entry goes under and that heading's position in
            /// the tab.
            /// </summary>
            private typeenum _type;
            /// <summary>
            /// Release key, compared as a plain string; it both groups entries into tabs and
            /// becomes the tab caption.
            /// </summary>
            private string _versionnum;
            /// <summary>
            /// Description text; its length, and then the text itself, break ties between entries
            /// with the same date.
            /// </summary>
            private string _text;

            /// <summary>
            /// 设置日期
            /// </summary>
            public DateTime date
            {
                get
                {
                    return this._date;
                }
                set
                {
                    this._date = value;
                }
            }
            /// <summary>
            /// 设置类型
            /// </summary>
            public typeenum type
            {
                get
                {
                    return this._type;
                }
                set
                {
                    this._type = value;
                }
            }
            /// <summary>
            /// 设置发行编号
            /// </summary>
            public string versionnum
            {
                get
                {
                    return this._versionnum;
                }
                set
                {
                    this._versionnum = value;
                }
            }
            /// <summary>
            /// 设置内容描述
            /// </summary>
            public string text
            {
                get
                {
                    return this._text;
                }
                set
                {
                    this._text = value;
                }
            }

            /// <summary>
            /// Leaves every field at its default: date is default(DateTime), type is UnKnow, and
            /// both strings are null.
            /// </summary>
            public Model()
            {

            }
            public Model(string versionnum, DateTime date, typeenum type, string text)
            {
                this.versionnum = versionnum;
                this.date = date;
                this.type = type;
                this.text = text;
            }

            /// <summary>
            /// Chains to the overload that takes a DateTime, passing default(DateTime) for the
            /// date. This body runs after that call finishes, so the date parsed below is the value
            /// the object ends with.
            /// </summary>
            public Model(string versionnum, string date, typeenum type, string text) : this(versionnum, default(DateTime), type, text)
            {
                // DateTime.Parse reads the text using the current culture's rules. Text it cannot
                // read throws FormatException, and a null date string throws
                // ArgumentNullException, both before date is assigned.
                DateTime newdate = DateTime.Parse(date);

                this.date = newdate;

            }

            /// <summary>
            /// Tab-separated summary of all four fields, with the date in the current culture's
            /// short format and the category shown by its enum name.
            /// </summary>
            public override string ToString()
            {
                return string.Format("VersionNum:{0}\ttype:{1}\ttext:{2}\tdate:{3}",versionnum, type, text, date.ToShortDateString());
            }
        }



        /// <summary>
        /// Imports the OLE function that installs a message filter for the calling thread's COM
        /// apartment and returns the previously installed filter through the out parameter.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        /// <summary>
        /// Under the OLE message-filter contract, this runs when a message arrives while an
        /// outgoing COM call is still waiting. Returning 1 tells COM to keep waiting without
        /// dispatching that message.
        /// </summary>
        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 1;
        }

        /// <summary>
        /// Under the OLE message-filter contract, a return of 100 or more tells COM to wait that
        /// many milliseconds and then retry a call the callee rejected. So 1000 retries after one
        /// second; values from 0 to 99 would retry at once, and -1 would cancel the call.
        /// </summary>
        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            int num = 1000;
            return num;
        }
        #endregion

        

    }
}
