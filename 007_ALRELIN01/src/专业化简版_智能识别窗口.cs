/*
 * The recognition window that the F3 extraction callback (KHook) fills: ThreadInfo names the job
 * ("填入") and its values, ThreadQuery hands the values to the job's callback. Nothing in the
 * program creates one yet; F3提取工程量 passes none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public class 专业化简版_智能识别窗口 : Form
    {
        public Tuple<string, List<string>, Action<object>> ThreadInfo { get; set; }

        public void ThreadQuery()
        {
            ThreadInfo?.Item3?.Invoke(ThreadInfo.Item2);
        }
    }
}
