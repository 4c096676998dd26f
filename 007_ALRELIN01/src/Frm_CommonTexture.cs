/*
 * Lets the user tick, for one trade chosen by systemName, the materials they commonly use in a
 * tree, and stores the ticked IDs as one comma-joined configuration value. On load the saved IDs
 * are read and the tree is built. The quota type is then fetched before the preset buttons are
 * made, because the water presets differ for quota type "18". Every tick change runs through
 * SetChildNodeImageIndex, which writes a node's image and Checked state, and treeView1_AfterCheck,
 * which keeps textureids in step. SetParentNodeImageIndex then recomputes ancestor images. OK
 * saves textureids under the trade's key, and the form also acts as the COM message filter for its
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ALRELIN._0._1
{
	public partial class Frm_CommonTexture : Form, IMessageFilter
	{
		/// <summary>
		/// Installs the given filter for COM calls on the calling thread and hands back the
		/// previous filter through the out parameter.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

		/// <summary>
		/// "13" is the quota type kept when the dictionary lookup in Load yields nothing, and
		/// textureids must be a list before AfterCheck starts adding to it.
		/// </summary>
		private Frm_CommonTexture()
		{
			textureids = null;
			quotatype = "13";
			InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.Font;
			StaticHelper.ApplyNightMode(this);
			// From here on, COM on this thread consults HandleInComingCall, MessagePending and
			// RetryRejectedCall below; the previous filter that is handed back is put back when the form closes.
			CoRegisterMessageFilter(this, out IMessageFilter previousFilter);
			FormClosed += (s, e) => CoRegisterMessageFilter(previousFilter, out _);
			TopMost = true;
			textureids = new List<string>();
		}

		public Frm_CommonTexture(string systemName) : this()
		{
			this.systemName = systemName;
			this.Text = string.Format("常用材质 - {0}", systemName);
		}

		#region 属性
		/// <summary>
		/// Tag values of the nodes whose image is 1, maintained by treeView1_AfterCheck and joined
		/// with commas on OK.
		/// </summary>
		private List<string> textureids;
		/// <summary>
		/// Must be one of the four trade names switched on in Load, or Load throws.
		/// </summary>
		private string systemName;
		/// <summary>
		/// Read by InitButtons, where "18" replaces several water preset lists.
		/// </summary>
		private string quotatype;
		#endregion

		private IContainer components = null;
		private Panel panel1;
		private Button bt_OK;
		private Panel panel2;
		private TreeView treeView1;
		private ImageList imageList1;
		private Button bt_SelectedReverse;
		private Button bt_SelectedAll;
		private Panel panel4;
		private Panel panel3;

		#region 事件

		/// <summary>
		/// Order matters: the quota type must be loaded before InitButtons, which reads quotatype.
		/// </summary>
		private void Frm_CommonTexture_Load(object sender, EventArgs e)
		{
			string textures = string.Empty;
			switch (systemName)
			{
				case "给排水":
					textures = BllInstance.Configbll.GetValue("CommonTextureWater");
					break;
				case "通风排烟":
					textures = BllInstance.Configbll.GetValue("CommonTextureWind");
					break;
				case "桥架":
					textures = BllInstance.Configbll.GetValue("CommonTextureBridge");
					break;
				case "弱电智能化":
					textures = BllInstance.Configbll.GetValue("CommonTextureWeakCurrent");
					break;
				// An unknown trade stops loading with an exception instead of showing an empty
				// tree.
				default:
					throw new NullReferenceException("未知类型！");
			}
			AddTexture(true, textures.Split(','));
			//获取定额类型
			var dic = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
			if (dic != null)
			{
				// The dictionary value is JSON; only a non-null parsed result replaces the default
				// "13".
				var obj = StaticHelper.JsonToObject(dic.value);
				if (obj != null)
					quotatype = obj.ToString();
			}
			InitButtons(systemName);
		}

		/// <summary>
		/// Builds a map of preset name to (category to comma-separated node names), passes it to
		/// AddButtons and shows the three action buttons. Every category key is pre-added with null
		/// so each preset carries the same category set, and a null value means the preset ticks
		/// nothing there. An unknown trade leaves the map empty.
		/// </summary>
		private void InitButtons(string systemName)
		{
			Dictionary<string, Dictionary<string, string>> dics = new Dictionary<string, Dictionary<string, string>>();
			switch (systemName)
			{
				case "给排水":
					// Four water presets times nine categories, all null to start.
					foreach (var item in "供水,排水,空调水,消防水".Split(','))
					{
						dics.Add(item, new Dictionary<string, string>());
						foreach (var subItem in "供水,排水,阀门,洁具,附件,设备,消防水,室外,土方".Split(','))
						{
							dics[item].Add(subItem, null);
						}
					}
					#region 供水
					dics["供水"]["供水"] = "钢塑复合管,PSP钢塑复合管,PP-R管(冷水),PP-R管(热水)";
					dics["供水"]["阀门"] = "闸阀,碟阀,止回阀,倒流防止器,防水锤止回阀,水锤消除器,可调式减压阀,Y型过滤器,橡胶软接头,金属波纹管,仪表,自动排气阀,截止阀,PP-R专用截止阀,普通浮球阀,水力液位控制阀,螺纹水表,法兰水表,法兰水表(无旁通管、带止回阀),水表箱安装,防爆波闸阀,防止旋流器,球阀,吸水喇叭口,同心异径管,偏心异径管,金属软接头,压力开关,泄压阀,流量计,盲板";
					dics["供水"]["洁具"] = "普通水龙头,小设备";
					dics["供水"]["附件"] = "刚性防水套管,柔性防水套管,穿梁刚套管,穿楼板钢套管,穿楼板塑料套,人防穿墙密闭套管,人防密闭肋套管,支架及涮油,管道涮油,玻璃棉保温(外包铁皮),橡塑保温,砖结构凿槽与恢复,混凝土结构凿槽与恢复,结构地面压槽,嵌铜管件,管件（综合）";
					dics["供水"]["设备"] = "304#不锈钢水箱,生活给水泵,变频给水设备,稳压给水设备,气压罐,太阳能集热器,电机检查接线,电动设备,水处理设备,其它设备";
					dics["供水"]["室外"] = "球墨铸铁管(胶圈接口),钢丝网骨架塑料复合管,高密度聚乙烯(PE)管,钢塑复合管,PP-R管(喷灌),镀锌钢管 (螺纹),水源碰头(水泥接口),水源碰头(橡胶圈接口),市政检查井,建筑检查井";
					dics["供水"]["土方"] = "人工挖土方,人机配合挖土方,土方回填,余土外运,砂垫层,砂石垫层,现浇混凝土垫层,碎石垫层";
					#endregion
					#region 排水
					dics["排水"]["排水"] = "柔性铸铁排水管(卡箍),柔性铸铁排水管(法兰),UPVC排水管(普通管),UPVC排水管(螺旋消音管),PE排水管(热熔连接),UPVC雨水管(直通型),UPVC雨水管(过阳台),UPVC空调冷凝水,镀锌钢管(焊接),镀锌钢管(卡箍)";
					dics["排水"]["阀门"] = "闸阀,碟阀,止回阀,橡胶软接头,仪表,防爆波闸阀,毛发过滤器";
					dics["排水"]["洁具"] = "大便器,小便器,洗脸盆,洗涤盆,不锈钢洗菜盆,淋浴器,普通水龙头,洗衣专用水龙头,小设备,地漏,清扫口,排水栓";
					dics["排水"]["附件"] = "刚性防水套管,柔性防水套管,穿梁刚套管,穿楼板钢套管,穿楼板塑料套,人防穿墙密闭套管,人防密闭肋套管,支架及涮油,管道涮油,玻璃棉保温(外包铁皮),橡塑保温,空调套管、阻火圈,管件（综合）";
					dics["排水"]["设备"] = "潜水泵";
					dics["排水"]["室外"] = "承插铸铁排水管(石棉水泥接口),柔性抗震铸铁排水管(卡箍),UPVC 排水管,钢筋混凝土排水管 平口 管道基础(120°),钢筋混凝土排水管 平口 管道基础(180°),钢筋混凝土排水管 平口 管道砂石基础,钢筋混凝土排水管 平口 管道混凝土基础,钢筋混凝土排水管 承插 管道基础(120°),钢筋混凝土排水管 承插 管道砂石基础,钢筋混凝土排水管 承插 管道混凝土基础,HDPE双壁波纹管 承插 管道混凝土基础,HDPE双壁波纹管 承插 砂石基础,水源碰头(排水),市政检查井,建筑检查井,玻璃钢化粪池,砖砌化粪池,钢筋混凝土化粪池,隔油池,沉淀池,降温池,中和池";
					#endregion
					#region 土方
					// The alias only shortens the assignment; the same earthwork list is given to
					// each of the three presets.
					var dic = dics["排水"];
					dic["土方"] = "人工挖土方,人机配合挖土方,土方回填,余土外运,砂垫层,砂石垫层,现浇混凝土垫层,碎石垫层";
					#endregion
					#region 空调水
					dics["空调水"]["供水"] = "镀锌钢管(螺纹),无缝钢管(焊接)(空调),铜管(空调)";
					dics["空调水"]["排水"] = "UPVC空调冷凝水,镀锌钢管(螺纹)";
					dics["空调水"]["阀门"] = "闸阀,碟阀,止回阀,防水锤止回阀,水锤消除器,可调式减压阀,Y型过滤器,橡胶软接头,金属波纹管,仪表,自动排气阀,截止阀,普通浮球阀,螺纹水表,热水表,法兰水表(无旁通管、带止回阀),防爆波闸阀,电磁阀,球阀,吸水喇叭口,同心异径管,偏心异径管,金属软接头,压力开关,隔膜阀,安全阀,疏水阀,电动二通阀,电动碟阀,套管伸缩器,流量计,热量计,压力调节阀,动态平衡阀,静态平衡阀,气水分离器";
					dics["空调水"]["洁具"] = "散热器";
					dics["空调水"]["附件"] = "刚性防水套管,穿楼板钢套管,人防穿墙密闭套管,支架及涮油,管道涮油,玻璃棉保温(外包铁皮),橡塑保温,管件（综合）";
					dics["空调水"]["设备"] = "304#不锈钢水箱,循环水泵,热水泵,气压罐,地源热泵机组,螺杆式冷水机组,换热器,冷却塔,分水器,集水分器,除污器,电机检查接线,电动设备,整装燃油(气)锅炉,水处理设备,其它设备";
					dics["空调水"]["室外"] = "焊接钢管(焊接)";
					#endregion
					#region 土方
					dic = dics["空调水"];
					dic["土方"] = "人工挖土方,人机配合挖土方,土方回填,余土外运,砂垫层,砂石垫层,现浇混凝土垫层,碎石垫层";
					#endregion
					#region 消防水
					dics["消防水"]["供水"] = "镀锌钢管 卡箍(消火栓),镀锌钢管 卡箍(喷淋),无缝钢管 焊接(消火栓),无缝钢管 焊接(喷淋)";
					dics["消防水"]["排水"] = "UPVC排水管(螺旋消音管)";
					dics["消防水"]["阀门"] = "闸阀,碟阀,止回阀,防水锤止回阀,水锤消除器,可调式减压阀,Y型过滤器,橡胶软接头,金属波纹管,仪表,自动排气阀,截止阀,普通浮球阀,水力液位控制阀,螺纹水表,法兰水表,防爆波闸阀,防止旋流器,吸水喇叭口,同心异径管,偏心异径管,金属软接头,压力开关,流量计,盲板";
					dics["消防水"]["洁具"] = "地漏";
					dics["消防水"]["附件"] = "刚性防水套管,柔性防水套管,穿梁刚套管,穿楼板钢套管,穿楼板塑料套,人防穿墙密闭套管,支架及涮油,管道涮油,玻璃棉保温(外包铁皮),橡塑保温,墙体开孔,管件（综合）";
					dics["消防水"]["设备"] = "消防水泵,循环水泵,气压罐,304#不锈钢水箱,稳压给水设备";
					dics["消防水"]["消防水"] = "消火栓,水泵接合器,水流指示器,信号碟阀,减压孔板,末端试水装置,湿式报警装置,水力警玲,洒水栓,喷头末端,灭火器,S型热气溶胶,比例混合器,机械三通(综合),卡箍管件(综合)";
					dics["消防水"]["室外"] = "球墨铸铁管(胶圈接口),球墨铸铁管(石棉水泥接口),镀锌钢管 (螺纹),镀锌钢管 (焊接),镀锌钢管 (卡箍),水源碰头(水泥接口),市政检查井,建筑检查井";
					#endregion
					#region 土方
					dic = dics["消防水"];
					dic["土方"] = "人工挖土方,人机配合挖土方,土方回填,余土外运,砂垫层,砂石垫层,现浇混凝土垫层,碎石垫层";
					#endregion
					#region 江北新区
					// Quota type "18" replaces these four lists rather than appending, so the
					// longer lists repeat the base entries.
					if (this.quotatype == "18")
					{
						dics["供水"]["供水"] = "钢塑复合管,PSP钢塑复合管,PP-R管(冷水),PP-R管(热水),不锈钢管(卡箍),不锈钢管(电弧)";
						dics["空调水"]["供水"] = "铜管(空调),无缝钢管(空调),镀锌钢管（空调）";
						dics["消防水"]["供水"] = "镀锌钢管(消火栓),镀锌钢管(喷淋),无缝钢管(消火栓),无缝钢管(喷淋),涂塑钢管(消火栓),涂塑钢管(喷淋)";
						dics["消防水"]["消防水"] = "消火栓,水泵接合器,水流指示器,信号碟阀,减压孔板,末端试水装置,湿式报警装置,其它报警装置,水力警玲,洒水栓,喷头末端,灭火器,S型热气溶胶,比例混合器,机械三通(综合),卡箍管件(综合),水系统调试,沟槽管件--角弯,沟槽管件--异径角弯,沟槽管件--45度弯头,沟槽管件--直接,沟槽管件--大小头,沟槽管件--正三通,沟槽管件--正四通,沟槽管件--异径三通,沟槽管件--异径四通,沟槽管件--侧大三通,沟槽管件--侧大四通,沟槽管件--立体四通,沟槽管件--立体三通,机械管件--角弯,机械管件--异径角弯,机械管件--45度弯头,机械管件--直接";
					}
					#endregion
					break;
				case "通风排烟":
					foreach (var item in "消防排烟,空调通风".Split(','))
					{
						dics.Add(item, new Dictionary<string, string>());
						foreach (var subItem in "风口风阀,风管,风机,其他".Split(','))
							dics[item].Add(subItem, null);
					}
					#region 消防排烟
					dics["消防排烟"]["风机"] = "风机";
					dics["消防排烟"]["风管"] = "镀锌钢板,镀锌钢板 法兰,镀锌钢板 共板法兰";
					dics["消防排烟"]["风口风阀"] = "静压箱,软接头,微穿孔板消声器,复合阻抗消声器,消声弯头,70℃防火阀,280℃防火阀,70℃电动防火阀,280℃电动防火阀,风管止回阀,对开式多叶调节阀,排烟防火阀,70℃电动调节阀,280℃电动调节阀,电动多叶调节阀,电动防烟防火阀,单层百叶风口,双层百叶风口,防雨百叶风口,垂直百叶风口,多叶排烟口,多叶送风口,导流叶片,防虫网";
					dics["消防排烟"]["其他"] = "橡塑保温,玻璃棉保温,系统调试,检查、测定孔,刚性防水套管,密闭穿墙管 Ⅰ型,密闭穿墙管  Ⅱ型,密闭穿墙管 Ⅲ型,密闭穿墙管填塞,挡烟垂壁,防火卷帘门,防火门,温度感应器,YF型自动防爆排气阀门,FCS防爆超压排气阀门,手动密闭阀门,人防其他部件";
					#endregion
					#region 空调通风
					dics["空调通风"]["风机"] = "空调器";
					dics["空调通风"]["风管"] = "镀锌钢板,玻镁复合型风管,双面铝箔复合型风管,镀锌钢板 法兰,镀锌钢板 共板法兰";
					dics["空调通风"]["风口风阀"] = "静压箱,软接头,微穿孔板消声器,消声弯头,70℃防火阀,150℃防火阀,70℃电动防火阀,150℃电动防火阀,风管止回阀,对开式多叶调节阀,70℃电动调节阀,蝶阀,单层百叶风口,双层百叶风口,防雨百叶风口,方形散流器,圆形散流器,侧球形喷口,旋流风口,筒形喷口,导流叶片,防虫网";
					dics["空调通风"]["其他"] = "橡塑保温,玻璃棉保温,系统调试,检查、测定孔,刚性防水套管,密闭穿墙管 Ⅰ型,密闭穿墙管  Ⅱ型,密闭穿墙管 Ⅲ型,密闭穿墙管填塞,挡烟垂壁,防火卷帘门,防火门,温度感应器,YF型自动防爆排气阀门,FCS防爆超压排气阀门,手动密闭阀门,人防其他部件";
					#endregion
					break;
				case "桥架":
					foreach (var item in "强电桥架,弱电桥架".Split(','))
					{
						dics.Add(item, new Dictionary<string, string>());
						foreach (var subItem in "电缆沟,桥架类型,防雷接地".Split(','))
							dics[item].Add(subItem, null);
					}
					#region 强电桥架
					dics["强电桥架"]["电缆沟"] = "电缆沟";
					dics["强电桥架"]["桥架类型"] = "普通桥架,消防桥架,金属线槽,梯式桥架,桥架支架,防火堵洞,电缆保护管,顶管,电缆铺砂、盖保护板,电缆防护其它工作,刚性防水套管制作安装,人防穿墙密闭套管,人防密闭肋套管,穿梁刚套管制作安装,穿楼板钢套管制作安装,电气暗配管,电气明配管,墙体开孔";
					dics["强电桥架"]["防雷接地"] = "避雷带,接地母线,避雷引下线,均压环,测试点,避雷针,等电位端子箱、测试板,接地极,防雷接地系统调试";
					#endregion
					#region 弱电桥架
					dics["弱电桥架"]["电缆沟"] = "电缆沟";
					dics["弱电桥架"]["桥架类型"] = "金属线槽,梯式桥架,桥架支架,防火堵洞,电缆保护管,顶管,刚性防水套管制作安装,人防穿墙密闭套管,人防密闭肋套管,穿梁刚套管制作安装,穿楼板钢套管制作安装,电气暗配管,电气明配管,墙体开孔";
					dics["弱电桥架"]["防雷接地"] = "避雷带,接地母线,避雷引下线,均压环,测试点,避雷针,等电位端子箱、测试板,接地极,防雷接地系统调试";
					#endregion
					break;
				case "弱电智能化":
					// Each of these 26 presets gets the seven categories below, and most stay
					// null; for example, preset 综合布线 fills only its 综合布线 category.
					foreach (var item in "综合布线,安防系统,会议系统,信息发布,计算机管理,无线WIFI,有线电视,背景音乐,计算机网络,无线对讲,入侵报警,机房防雷,楼宇自控,智能照明,能源管理,停车场管理,人行道闸,车位引导,医护对讲,排队叫号,智能卡/一卡通,机房装饰,空调通风,UPS供电,环境检测,卫星接收".Split(','))
					{
						dics.Add(item, new Dictionary<string, string>());
						foreach (var subItem in "综合布线,楼宇对讲,智能楼控,停车排队,机房工程,有线电视及卫星接收,网络调试".Split(','))
							dics[item].Add(subItem, null);
					}
					#region 综合布线
					dics["综合布线"]["综合布线"] = "机柜,弱电箱,配线架,光钎收发器,交换机,跳线,水晶头安装,尾纤熔接,光模块,布线调试,分纤箱,无线WIFI设备,面板及插座,电脑附件,网卡";
					//安防系统
					dics["安防系统"]["综合布线"] = "机柜,弱电箱,液晶监控器,解码器,操作台,硬盘,配线架,光钎收发器,交换机,网络服务器,跳线,水晶头安装,尾纤熔接,光模块,布线调试,摄像机,摄像机支架,摄像机附件,不间断电源,面板及插座,打印输出设备,电脑附件";
					//会议系统
					dics["会议系统"]["综合布线"] = ",机柜,液晶监控器,投影设备,配线架,光钎收发器,交换机,面板及插座,打印输出设备,广播设备,功放,扬声器,扩声系统试";
					//信息发布
					dics["信息发布"]["综合布线"] = "显示设备,面板及插座";
					//计算机管理
					dics["计算机管理"]["综合布线"] = "网络服务器";
					//无线WIFI
					dics["无线WIFI"]["综合布线"] = "分纤箱,无线WIFI设备,面板及插座";
					//有线电视
					dics["有线电视"]["综合布线"] = "分配器,放大器,面板及插座";
					//背景音乐
					dics["背景音乐"]["综合布线"] = "功放,扬声器,扩声系统试";
					//计算机网络
					dics["计算机网络"]["综合布线"] = "交换机,布线调试,网卡";
					#endregion
					#region 楼宇对讲
					dics["安防系统"]["楼宇对讲"] = "可视对讲设备,门禁设备,巡更";
					dics["无线对讲"]["楼宇对讲"] = "可视对讲设备,天线,中继台,分路器";
					dics["入侵报警"]["楼宇对讲"] = "可视对讲设备,周界,入侵探测设备";
					dics["机房防雷"]["楼宇对讲"] = "防雷浪涌";
					#endregion
					#region 智能楼控
					dics["楼宇自控"]["智能楼控"] = "集中电源控制系统,自控设备,传感器,控制箱,模块,控制开关,第三方通信设备接口,电动调节阀执行机构,电动、电磁阀门";
					dics["智能照明"]["智能楼控"] = "集中电源控制系统,智能照明设备,传感器,模块";
					dics["能源管理"]["智能楼控"] = "集中电源控制系统";
					#endregion
					#region 停车排队
					dics["停车场管理"]["停车排队"] = "管理中心设备,出入口识别,道闸设备,车辆探测器,出入口设备";
					dics["人行道闸"]["停车排队"] = "管理中心设备,道闸设备";
					dics["车位引导"]["停车排队"] = "出入口设备";
					dics["医护对讲"]["停车排队"] = "管理中心设备,医护对讲,呼叫显示设备,显示设备";
					dics["排队叫号"]["停车排队"] = "管理中心设备,医护对讲,呼叫显示设备,显示设备";
					dics["智能卡/一卡通"]["停车排队"] = "管理中心设备,道闸设备";
					#endregion
					#region 机房工程
					dics["机房装饰"]["机房工程"] = "装饰";
					dics["机房防雷"]["机房工程"] = "接地,防雷器";
					dics["空调通风"]["机房工程"] = "空调通风";
					dics["UPS供电"]["机房工程"] = "UPS供电";
					dics["环境检测"]["机房工程"] = "环境检测";
					#endregion
					#region 有线电视及卫星接收
					// A name listed twice is simply ticked twice.
					dics["有线电视"]["有线电视及卫星接收"] = "有线电视设备,分支器,分配器,控制器,控制器,有线电视设备,系统调试";
					dics["卫星接收"]["有线电视及卫星接收"] = "卫星接收设备,卫星接收天线,接收/发射机,放大器,系统调试";
					#endregion
					#region 网络调试
					dics["计算机管理"]["网络调试"] = "计算机管理";
					#endregion
					break;
				default:
					break;
			}
			AddButtons(dics);
			//一键全选
			bt_SelectedAll.Show();
			//一键反选
			bt_SelectedReverse.Show();
			//确定
			bt_OK.Show();
		}

		/// <summary>
		/// Applies one preset. The sender's Tag must be a Dictionary&lt;string,string&gt;, and
		/// every category with a non-null list must exist as a node with that Name directly under
		/// the trade's root node. After the named nodes are ticked, every child of the root-level
		/// nodes named in StaticHelper.WeakCurrentWireStockTextures is always ticked as well.
		/// </summary>
		private void newbutton_Click(object sender, EventArgs e)
		{
			var arr = (sender as Button).Tag as Dictionary<string, string>;
			//初始化tv
			SetChildNodeImageIndex(this.treeView1.Nodes[systemName], 0);
			this.treeView1.Nodes[systemName].Checked = false;
			this.treeView1.Nodes[systemName].ImageIndex = 1;
			foreach (var item in arr)
			{
				if (item.Value == null)
					continue;
				var strs = item.Value.Split(',');
				foreach (var str in strs)
				{
					// The string indexer matches node Name; names not in the tree, including the
					// empty entry a leading comma produces, give null and are skipped.
					var node = this.treeView1.Nodes[systemName].Nodes[item.Key].Nodes[str];
					if (node != null)
						SetChildNodeImageIndex(node, 1);
				}
				// Recomputes the category's image from its children and walks up to the root, e.g.
				// 3 of 5 children ticked gives 2.
				SetParentNodeImageIndex(this.treeView1.Nodes[systemName].Nodes[item.Key]);
			} 
			var list = StaticHelper.WeakCurrentWireStockTextures;
			foreach (var item in list)
			{
				// Passing false searches only the direct children of the root.
				var nodes = this.treeView1.Nodes[systemName].Nodes.Find(item, false);
				if (nodes != null && nodes.Length > 0)
				{
					var firstnode = nodes.FirstOrDefault();
					foreach (TreeNode subnode in firstnode.Nodes)
					{
						SetChildNodeImageIndex(subnode, 1);
					}
					SetParentNodeImageIndex(nodes[0]);
				}
			}
		}

		/// <summary>
		/// An unknown trade saves nothing but still returns OK; setting DialogResult closes the
		/// dialog when it is shown modally.
		/// </summary>
		private void bt_OK_Click(object sender, EventArgs e)
		{
			// AfterCheck never stores an ID twice, so ["a","b"] becomes "a,b" and an empty list
			// saves an empty string.
			var cmb = string.Join(",", textureids);
			switch (systemName)
			{
				case "给排水":
					BllInstance.Configbll.Save("CommonTextureWater", cmb, "常用材质");
					break;
				case "通风排烟":
					BllInstance.Configbll.Save("CommonTextureWind", cmb, "常用材质");
					break;
				case "桥架":
					BllInstance.Configbll.Save("CommonTextureBridge", cmb, "常用材质");
					break;
				case "弱电智能化":
					BllInstance.Configbll.Save("CommonTextureWeakCurrent", cmb, "常用材质");
					break;
				default:
					break;
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Ticks the root and everything under it; AfterCheck adds each tagged node.
		/// </summary>
		private void bt_SelectedAll_Click(object sender, EventArgs e)
		{
			SetChildNodeImageIndex(this.treeView1.Nodes[systemName], 1);
		}

		/// <summary>
		/// Mode -1 inverts every leaf (0 to 1, 1 to 0, -1 to 1); parent images are then recomputed
		/// from their children.
		/// </summary>
		private void bt_SelectedReverse_Click(object sender, EventArgs e)
		{
			var tv = this.treeView1;
			SetChildNodeImageIndex(tv.Nodes[this.systemName], -1);
		}

		/// <summary>
		/// AfterCheck reads ImageIndex rather than Checked, so it relies on SetChildNodeImageIndex
		/// setting the image first. Removing before the conditional Add keeps at most one copy of
		/// each ID, and untagged nodes are ignored.
		/// </summary>
		private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (e.Node.Tag == null)
				return;
			var textureid = e.Node.Tag.ToString();
			textureids.Remove(textureid);
			if (e.Node.ImageIndex == 1)
				textureids.Add(textureid);
		}

		private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			var p = e.X;
			var rect = e.Node.Bounds;
			var p0 = rect.X;
			// Only clicks within 15 pixels of the left edge of the node's Bounds toggle it; for
			// example, with Bounds.X 40 a click at 30 toggles and a click at 60 does nothing.
			if (Math.Abs(p - p0) <= 15)
			{
				// 0 and 1 swap via 1 - index. Mixed (2) and no image (-1) become ticked, since 1 -
				// 2 = -1 would switch to invert mode and 1 - (-1) = 2 would set the mixed state.
				if (e.Node.ImageIndex != 2 && e.Node.ImageIndex != -1)
					SetChildNodeImageIndex(e.Node, 1 - e.Node.ImageIndex);
				else
					SetChildNodeImageIndex(e.Node, 1);
				// The subtree is already set, so this recomputes the node itself and its
				// ancestors.
				SetParentNodeImageIndex(e.Node);
			}
		}

		#endregion
		#region 方法
		/// <summary>
		/// Builds the tree of the trade: the root is named after the trade, under it one node per
		/// material type and under that one node per material (Name the material's name, Tag its
		/// ID); the materials whose IDs are in ids start ticked. clear empties the tree first.
		/// </summary>
		private void AddTexture(bool clear, string[] ids)
		{
			if (clear) treeView1.Nodes.Clear();
			var textures = (BllInstance.Texturebll.GetSet(null) as List<TextureModel>).Where(predicate => predicate.systemName == systemName);
			TreeNode root = treeView1.Nodes[systemName] ?? treeView1.Nodes.Add(systemName, systemName, 0, 0);
			foreach (var texture in textures.OrderBy(predicate => predicate.typeorderid).ThenBy(predicate => predicate.orderID))
			{
				TreeNode typenode = root.Nodes[texture.textureType] ?? root.Nodes.Add(texture.textureType, texture.textureType, 0, 0);
				TreeNode node = typenode.Nodes.Add(texture.name, texture.name, 0, 0);
				node.Tag = texture.ID;
				SetChildNodeImageIndex(node, ids.Contains(texture.ID) ? 1 : 0);
			}
			root.Expand();
		}

		/// <summary>
		/// One button per preset, under each other in panel1; a click ticks the preset's
		/// materials (its Tag is the preset's category lists).
		/// </summary>
		private void AddButtons(Dictionary<string, Dictionary<string, string>> dics)
		{
			foreach (var dic in dics)
			{
				// Placed by count: while Load runs the form is not shown yet, so no button counts
				// as visible for GetNextButtonLocation.
				var newbutton = new Button();
				newbutton.Text = dic.Key;
				newbutton.Tag = dic.Value;
				newbutton.Location = new Point(10, 10 + 30 * this.panel1.Controls.Count);
				newbutton.Size = new Size(90, 25);
				newbutton.Click += newbutton_Click;
				this.panel1.Controls.Add(newbutton);
				ShowButton(newbutton);
			}
		}

		private void ShowButton(Button button)
		{
			button.Show();
		}
		/// <summary>
		/// 获取下一个新按钮的坐标
		/// </summary>
		private void GetNextButtonLocation(out int x, out int y)
		{
			// Places the next button below the lowest visible button, at the rightmost X: x =
			// max(10, largest X) and y = max(-20, largest Y) + 30. With no visible buttons this
			// gives (10, 10); buttons at Y 10 and 40 give y 70. Hidden buttons are ignored.
			x = 10;  //初始x位置
			y = -20;  //初始y位置
			foreach (var control in this.panel1.Controls)//查找当前panel中按钮的坐标
			{
				if (control is Button button && button.Visible)
				{
					x = x < button.Location.X ? button.Location.X : x;//获取最大x坐标
					y = y < button.Location.Y ? button.Location.Y : y;//获取最大y坐标
				}
			}
			y = y + 30; //y增加high+间隔值
		}

		/// <summary>
		/// Children are set first, so a node that has children then has its own value replaced by
		/// SetParentNodeImageIndex; only leaves keep the requested or inverted value. The default 0
		/// clears.
		/// </summary>
		private void SetChildNodeImageIndex(TreeNode treenode, int imageIndex = 0)
		{
			foreach (TreeNode node in treenode.Nodes)
			{
				SetChildNodeImageIndex(node, imageIndex);
			}
			// Inversion maps 0 to 1, 1 to 0 and -1 to 1; a node already at 2 keeps -1, so a mixed
			// leaf ends up unticked with no image.
			if (imageIndex == -1 && treenode.ImageIndex != 2)
				imageIndex = treenode.ImageIndex != -1 ? 1 - treenode.ImageIndex : 1;
			treenode.SelectedImageIndex = imageIndex;
			// The image must be set before Checked, since setting Checked runs AfterCheck, which
			// reads ImageIndex; Checked becomes true only for image 1.
			treenode.ImageIndex = imageIndex;
			treenode.Checked = treenode.ImageIndex == 1;
			// Leaves stop here. Parents recompute and walk up to the root, and because every level
			// repeats that walk the cost grows with depth.
			if (treenode.Nodes.Count <= 0)
				return;
			else
				SetParentNodeImageIndex(treenode);
		}

		/// <summary>
		/// All children at 1 gives 1, all at 0 gives 0, all at -1 leaves the image unchanged, and
		/// any other mix gives 2; e.g. [1,0,1] gives 2. Only images change here, not Checked, so
		/// textureids is unaffected. A node without children just passes the call up.
		/// </summary>
		private void SetParentNodeImageIndex(TreeNode treenode)
		{
			if (treenode.Nodes.Count != 0)
			{
				List<int> imageIndexList = new List<int>();
				foreach (TreeNode node in treenode.Nodes) //全部节点
				{
					imageIndexList.Add(node.ImageIndex);
				}
				if (imageIndexList.Count(predicate => predicate == 1) == treenode.Nodes.Count)
				{
					treenode.ImageIndex = 1;
				}
				else
				{
					if (imageIndexList.Count(predicate => predicate == 0) == treenode.Nodes.Count)
						treenode.ImageIndex = 0;
					else if (imageIndexList.Count(predicate => predicate == -1) != treenode.Nodes.Count)
						treenode.ImageIndex = 2;
				}
				treenode.SelectedImageIndex = treenode.ImageIndex;
			}
			if (treenode.Parent != null)
				SetParentNodeImageIndex(treenode.Parent);
		}
		#endregion

		/// <summary>
		/// Returning 0 tells COM the incoming call is accepted and handled, every time.
		/// </summary>
		public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount,
	IntPtr lpInterfaceInfo)
		{
			return 0;
		}

		/// <summary>
		/// Returning 1 tells COM to keep waiting for the outgoing call's reply without dispatching
		/// the pending message.
		/// </summary>
		public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			int resault = 1;
			return resault;
		}

		public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount,
			int dwRejectType)
		{
			// The return value determines the 
			// COM retry behavior.
			int resault = 1000;
			// 1000 is at least 100, so COM waits 1000 ms before retrying the rejected call; -1
			// would cancel it instead.
			return resault;
		}
	}
}
