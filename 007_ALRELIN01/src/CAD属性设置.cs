/*
 * Settings form that shows drawing attributes and per-feature colours, and lets the user change
 * the line scale so that text height and block size follow it in proportion. On Load, loadForm
 * copies the static attributes from DefineAttribute into the text boxes, combo box, check boxes
 * and colour swatches. The restore button runs the same loadForm with newly built attribute
 * objects. A picked scale arrives through the setScaleAction callback handed to the 量取比例 window,
 * which rewrites the line scale and rescales height and block size from the old scale. The form
 * also registers itself as the thread's COM message filter when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using CADLocation;

namespace ALRELIN._0._1
{
    public partial class CAD属性设置 : Form, IMessageFilter
    {
        private Button button1;
        private Label label1;
        private TextBox tx_LineScale;
        private Label label2;
        private Label label3;
        private TextBox tx_Precision;
        private Label label4;
        private Label label5;
        private TextBox tx_Height;
        private CheckBox ckb_Msk;
        private Label label6;
        private TextBox tx_BlockSize;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label14;
        private Label label13;
        private PictureBox pic_Pipe;
        private PictureBox pic_Gap;
        private Label label12;
        private PictureBox pic_OPont;
        private Label label8;
        private PictureBox pic_CBlock;
        private Label label10;
        private PictureBox pic_MArer;
        private Label label7;
        private PictureBox pic_MLength;
        private Button button2;
        private Button button3;
        private ComboBox cmb_lineWeight;
        private Label label15;
        private Label label16;
        private TextBox tx_offset;
        private Label label17;
        private Button btn_Back;
        private Label label18;
        private PictureBox pic_Text;
        private CheckBox ckb_Show;
        private Label label11;
        private PictureBox pic_WPont;
        private Label label9;
        private PictureBox pic_XPont;
        private Label label19;
        private PictureBox pic_DBlock;
        private Label label20;
        private TextBox tx_Rotation;

        private string path = StaticHelper.ExtensionFilePath(ExtensionEnum.CAD属性设置);

        /// <summary>
        /// Reference scale for tx_LineScale_TextChanged; while it is empty or "0", that handler
        /// does no rescaling.
        /// </summary>
        private string scale = "";

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// CoRegisterMessageFilter replaces the calling thread's COM message filter with this form;
        /// the previous filter returned in old is neither kept nor restored.
        /// </summary>
        public CAD属性设置()
        {
            InitializeComponent();

            StaticHelper.ApplyNightMode(this);
            IMessageFilter old = null;
            CoRegisterMessageFilter(this, out old);
            this.Load += new EventHandler(CAD属性设置_Load);
        }

        void CAD属性设置_Load(object sender
            , EventArgs e)
        {
            loadForm(CADLocation.DefineAttribute.dfattr
                , DefineAttribute.colorattr);
        }

        /// <summary>
        /// Copies one attribute set and one colour set into the controls. Either argument may be
        /// null, and its controls then keep their current values. Numbers use default ToString
        /// formatting in the current culture.
        /// </summary>
        private void loadForm(DFAttr dfattr, ColorAttr colorattr)
        {
            try
            {
                if (dfattr != null)
                {
                    this.tx_LineScale.Text = dfattr.Scale.ToString();
                    this.cmb_lineWeight.Text = dfattr.LineWeight.ToString();
                    this.tx_Precision.Text = dfattr.Precision.ToString();
                    this.tx_Height.Text = dfattr.Height.ToString();
                    this.tx_offset.Text = dfattr.Offset.ToString();
                    this.ckb_Msk.Checked = dfattr.Msk;
                    this.tx_BlockSize.Text = dfattr.BlockScale.ToString();
                    this.tx_Rotation.Text = dfattr.Roation.ToString();
                    this.ckb_Show.Checked = dfattr.Show;
                }
                if (colorattr != null)
                {
                    // Color.FromArgb with three components gives a fully opaque colour. It throws
                    // ArgumentException for a component outside 0 to 255, which lands in the catch
                    // below and leaves the later swatches unchanged.
                    this.pic_MLength.BackColor
                        = Color.FromArgb(colorattr.lineColor.color_R
                        , colorattr.lineColor.color_G
                        , colorattr.lineColor.color_B);

                    this.pic_CBlock.BackColor
                        = Color.FromArgb(colorattr.cblockColor.color_R
                        , colorattr.cblockColor.color_G
                        , colorattr.cblockColor.color_B);

                    this.pic_MArer.BackColor
                        = Color.FromArgb(colorattr.areaColor.color_R
                        , colorattr.areaColor.color_G
                        , colorattr.areaColor.color_B);

                    this.pic_DBlock.BackColor
                        = Color.FromArgb(colorattr.dblockColor.color_R
                        , colorattr.dblockColor.color_G
                        , colorattr.dblockColor.color_B);

                    this.pic_Text.BackColor
                        = Color.FromArgb(colorattr.textColor.color_R
                        , colorattr.textColor.color_G
                        , colorattr.textColor.color_B);

                    this.pic_OPont.BackColor
                        = Color.FromArgb(colorattr.opontColor.color_R
                        , colorattr.opontColor.color_G
                        , colorattr.opontColor.color_B);

                    this.pic_XPont.BackColor
                        = Color.FromArgb(colorattr.xpontColor.color_R
                        , colorattr.xpontColor.color_G
                        , colorattr.xpontColor.color_B);

                    this.pic_WPont.BackColor
                        = Color.FromArgb(colorattr.wpontColor.color_R
                        , colorattr.wpontColor.color_G
                        , colorattr.wpontColor.color_B);

                    this.pic_Pipe.BackColor
                        = Color.FromArgb(colorattr.pipeColor.color_R
                        , colorattr.pipeColor.color_G
                        , colorattr.pipeColor.color_B);

                    this.pic_Gap.BackColor
                        = Color.FromArgb(colorattr.gapColor.color_R
                        , colorattr.gapColor.color_G
                        , colorattr.gapColor.color_B);
                }
            }
            catch (Exception e)
            {
                // Errors while filling are swallowed without any message, so the form still opens
                // with whatever was filled so far.
                e.Data.Remove(e.Data.Count - 1);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Looks for an open scale-picking window among the forms this form owns and brings it
            // forward instead of opening a second one.
            Form frm = null;
            Form[] froms = this.OwnedForms;
            for (int i = 0; i < froms.Length; i++)
            {
                frm = froms[i];

                if (frm.Name == "量取比例")
                {
                    frm.Focus();
                    return;
                }
            }

            // The new window reports the chosen scale as a string through action, which
            // setScaleAction handles.
            量取比例 frmcd = new ALRELIN._0._1.量取比例();
            frmcd.action
                = new Action<string>(setScaleAction);
            frmcd.Show(this);
        }

        /// <summary>
        /// Rescales text height and block size by newscale / oldscale so they keep their size
        /// relative to the drawing scale. Example: old scale 500, height 2.5, block size 1 and
        /// picked scale 1000 give height 5 and block size 2.
        /// </summary>
        private void setScaleAction(string scale)
        {
            try
            {
                // All three old values are read before the line scale box is overwritten, so they
                // still refer to the previous scale.
                double oldscale = double.Parse(this.tx_LineScale.Text.Trim());
                double height = double.Parse(this.tx_Height.Text.Trim());
                double blocksize = double.Parse(this.tx_BlockSize.Text.Trim());
                this.tx_LineScale.Text = scale;
                double newscale = double.Parse(scale);

                // Format 0.##### keeps up to five decimals and drops trailing zeros, e.g. 2.5 / 3
                // * 1 shows as 0.83333.
                tx_Height.Text = (height / oldscale * newscale).ToString("0.#####");
                tx_BlockSize.Text = (blocksize / oldscale * newscale).ToString("0.#####");
            }
            catch (Exception e)
            {
                // A non-numeric box or picked scale ends here. Because the line scale text is set
                // before the new scale is parsed, a picked value that fails to parse stays in that
                // box while height and block size keep their old values.
                e.Data.Remove(e.Data.Count - 1);
                NoticeBox.ShowBox("提示", "输入的数据不合法,请重新输入!");
            }
        }

        /// <summary>
        /// 保存：控件中的属性和颜色写入DefineAttribute并存入path，下次连接CAD时交给CAD
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                DFAttr dfattr = new DFAttr(true);
                dfattr.SetAttr(double.Parse(this.tx_LineScale.Text.Trim()), int.Parse(this.cmb_lineWeight.Text.Trim()), double.Parse(this.tx_Precision.Text.Trim()),
                    double.Parse(this.tx_Height.Text.Trim()), double.Parse(this.tx_offset.Text.Trim()), double.Parse(this.tx_BlockSize.Text.Trim()),
                    double.Parse(this.tx_Rotation.Text.Trim()), this.ckb_Msk.Checked, this.ckb_Show.Checked);
                Func<PictureBox, DefineColor> color = p => new DefineColor(p.BackColor.R, p.BackColor.G, p.BackColor.B);
                ColorAttr colorattr = new ColorAttr(true)
                {
                    lineColor = color(pic_MLength),
                    areaColor = color(pic_MArer),
                    cblockColor = color(pic_CBlock),
                    dblockColor = color(pic_DBlock),
                    textColor = color(pic_Text),
                    opontColor = color(pic_OPont),
                    xpontColor = color(pic_XPont),
                    wpontColor = color(pic_WPont),
                    gapColor = color(pic_Gap),
                    pipeColor = color(pic_Pipe)
                };
                DefineAttribute.dfattr = dfattr;
                DefineAttribute.colorattr = colorattr;
                SerializableHelp.Write(path, new object[] { dfattr, colorattr });
                this.Close();
            }
            catch (Exception ex)
            {
                ex.Data.Remove(ex.Data.Count - 1);
                NoticeBox.ShowBox("提示", "输入的数据不合法,请重新输入!");
            }
        }

        private void btn_Back_Click(object sender
            , EventArgs e)
        {
            // Fresh objects built with true are loaded into the controls; only the controls change
            // here, and this handler does not write DefineAttribute's static objects.
            DFAttr dfattr = new DFAttr(true);
            ColorAttr colorattr = new ColorAttr(true);
            loadForm(dfattr, colorattr);
        }

        #region 

        /// <summary>
        /// COM message filter callbacks, whose return values follow the COM IMessageFilter
        /// conventions.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Auto)]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter,
            out IMessageFilter lplpMessageFilter);

        public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // Returning 0 accepts and handles every incoming call.
            return 0;
        }

        public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // Returning 1 tells COM to keep waiting for the outgoing call without dispatching the
            // pending message.
            return 1;
        }

        public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Returning 1000 asks COM to wait one second and then retry a call the server
            // rejected, so busy calls are retried rather than failing at once.
            return 1000;
        }
        #endregion

        /// <summary>
        /// Rescales height and block size from the reference scale held in the scale field to the
        /// value now in the line scale box. An empty or "0" field skips the work, which also avoids
        /// dividing by zero. Example: field 500, height 2.5 and box 1000 give height 5.
        /// </summary>
        private void tx_LineScale_TextChanged(object sender, EventArgs e)
        {
            try 
            { 
                if (string.IsNullOrEmpty(this.scale))
                {
                    return;
                }

                if (scale == "0")
                {
                    return;
                }

                double scale2 = double.Parse(this.scale);
                double height = double.Parse(this.tx_Height.Text.Trim());

                double blocksize = double.Parse(this.tx_BlockSize.Text.Trim());
                // The value named textheigth is the new line scale, not a text height.
                double textheigth = double.Parse(this.tx_LineScale.Text.Trim());
                // Format 0.## rounds to two decimals, coarser than setScaleAction's five, e.g.
                // 0.83333 becomes 0.83.
                this.tx_Height.Text = (height / scale2 * textheigth).ToString("0.##");
                this.tx_BlockSize.Text = (blocksize / scale2 * textheigth).ToString("0.##");
            }
            catch (Exception ex)
            {
                // A non-numeric box, including one left partly typed or cleared, shows the notice
                // box on each change.
                ex.Data.Remove(ex.Data.Count - 1);
                NoticeBox.ShowBox("提示", "输入的数据不合法,请重新输入!");
            }
        }

        /// <summary>
        /// Disposes the designer component container together with the base form's resources, only
        /// on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
