/*
 * The program's message box. ShowBox shows a modal, top-most dialog with a title, the message and
 * the buttons that MessageBoxButtons names, and returns the DialogResult of the button pressed
 * (Esc presses Cancel or the only button; closing the box with its X gives Cancel). A
 * Dictionary<DialogResult, string> renames buttons, e.g. Yes shown as "保存"; StyleColor paints the
 * message; ShowBox(text, seconds) is a notice that closes itself after that many seconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    /// <summary>
    /// Builds each dialog in code, with no designer file. Every public ShowBox overload fills in
    /// defaults and passes to Show, which builds a NoticeBox, runs it modally and disposes it. The
    /// timed overload instead builds the box itself and adds a timer. In the constructor, Results
    /// turns the MessageBoxButtons value into an ordered list of results. That list sets which
    /// buttons appear, their left-to-right order, the Enter button, and the caption lookup through
    /// the caller's dictionary and then captions.
    /// </summary>
    public class NoticeBox : Form
    {
        /// <summary>
        /// 提示文字的颜色
        /// </summary>
        public enum StyleColor
        {
            Red
        }

        /// <summary>
        /// Holds a default caption for every result Results can return, so the fallback lookup in
        /// the constructor finds an entry whenever the caller's dictionary has none.
        /// </summary>
        static readonly Dictionary<DialogResult, string> captions = new Dictionary<DialogResult, string>
        {
            { DialogResult.OK, "确定" }, { DialogResult.Cancel, "取消" }, { DialogResult.Yes, "是" }, { DialogResult.No, "否" },
            { DialogResult.Abort, "中止" }, { DialogResult.Retry, "重试" }, { DialogResult.Ignore, "忽略" }
        };

        /// <summary>
        /// Order matters: the first entry becomes the Enter button. Any value without its own case,
        /// including OK, gives a lone OK.
        /// </summary>
        static DialogResult[] Results(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        NoticeBox(string title, string content, MessageBoxButtons buttons, Dictionary<DialogResult, string> buttondic, StyleColor? color, MessageBoxIcon icon)
        {
            // A null or empty title falls back to the default caption.
            Text = string.IsNullOrEmpty(title) ? "提示" : title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            TopMost = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);
            var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            if (icon != MessageBoxIcon.None)
            {
                // Only Error, Warning and Question get their own image. Every other non-None icon
                // shows Information.
                var image = icon == MessageBoxIcon.Error ? SystemIcons.Error : icon == MessageBoxIcon.Warning ? SystemIcons.Warning
                    : icon == MessageBoxIcon.Question ? SystemIcons.Question : SystemIcons.Information;
                layout.Controls.Add(new PictureBox { Image = image.ToBitmap(), Size = new Size(32, 32) }, 0, 0);
            }
            // A MaximumSize height of 0 leaves the height unlimited. Long text wraps at 420 pixels
            // and the auto-sized form grows downward.
            var label = new Label { Text = content, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(6, 6, 6, 12) };
            if (color == StyleColor.Red) label.ForeColor = Color.Red;
            layout.Controls.Add(label, 1, 0);
            var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            var results = Results(buttons);
            // The panel flows right to left, so buttons are added from last to first. For
            // YesNoCancel, Cancel goes in first at the far right and Yes last at the far left, so
            // they read Yes, No, Cancel.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                var result = results[i];
                string caption;
                if (buttondic == null || !buttondic.TryGetValue(result, out caption)) caption = captions[result];
                var button = new Button { Text = caption, DialogResult = result, AutoSize = true };
                panel.Controls.Add(button);
                // Enter presses the first result in the list.
                if (result == results[0]) AcceptButton = button;
                // Esc presses Cancel if there is one, otherwise the single button. With
                // AbortRetryIgnore neither holds, so no cancel button is set.
                if (result == DialogResult.Cancel || results.Length == 1) CancelButton = button;
            }
            // Row 1 spans both columns, so the buttons sit under the icon and the text.
            layout.Controls.Add(panel, 0, 1);
            layout.SetColumnSpan(panel, 2);
            Controls.Add(layout);
        }

        static DialogResult Show(string title, string content, MessageBoxButtons buttons, Dictionary<DialogResult, string> buttondic, StyleColor? color = null, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            // A dialog shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block frees it.
            using (var box = new NoticeBox(title, content, buttons, buttondic, color, icon))
                return box.ShowDialog();
        }

        public static DialogResult ShowBox(string content, Dictionary<DialogResult, string> buttondic = null)
        {
            return Show(null, content, MessageBoxButtons.OK, buttondic);
        }

        /// <summary>
        /// 自动关闭的提示，seconds 秒后以 OK 关闭
        /// </summary>
        public static DialogResult ShowBox(string content, double seconds)
        {
            // The Forms timer ticks on the UI thread inside the modal loop. Its Interval must be
            // positive: 2.5 seconds gives 2500 ms, while 0 or a negative value gives 1 ms.
            using (var box = new NoticeBox(null, content, MessageBoxButtons.OK, null, null, MessageBoxIcon.None))
            using (var timer = new Timer { Interval = Math.Max(1, (int)(seconds * 1000)) })
            {
                // Setting DialogResult closes the modal box. Stopping first keeps a later tick
                // from firing. Esc or the X still end the box earlier.
                timer.Tick += (sender, e) => { timer.Stop(); box.DialogResult = DialogResult.OK; };
                timer.Start();
                return box.ShowDialog();
            }
        }

        public static DialogResult ShowBox(string title, string content, MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK, Dictionary<DialogResult, string> buttondic = null)
        {
            return Show(title, content, messageBoxButtons, buttondic);
        }

        public static DialogResult ShowBox(string title, string content, Dictionary<DialogResult, string> buttondic)
        {
            return Show(title, content, MessageBoxButtons.OK, buttondic);
        }

        public static DialogResult ShowBox(string msg, MessageBoxButtons buttons, Dictionary<DialogResult, string> buttondic = null)
        {
            return Show(null, msg, buttons, buttondic);
        }

        /// <summary>
        /// Red text comes only through this overload and the next one.
        /// </summary>
        public static DialogResult ShowBox(string title, string content, StyleColor? color, MessageBoxButtons buttons, Dictionary<DialogResult, string> buttondic)
        {
            return Show(title, content, buttons, buttondic, color);
        }

        public static DialogResult ShowBox(string title, string content, StyleColor? color, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(title, content, buttons, null, color, icon);
        }
    }

    /// <summary>
    /// 计算窗口之间共用的当前工程名称
    /// </summary>
    public static class NoticeWindown
    {
        public static string ProjectName { get; set; }
    }
}
