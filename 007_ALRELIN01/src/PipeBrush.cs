using System;

namespace ALRELIN._0._1
{
    /// <summary>
    /// (给水管道)刷油(防腐)规则
    /// </summary>
    [Serializable]
    public class PipeBrush : BasicRule
    {
    }
}
