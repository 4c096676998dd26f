using System;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 土石方计算规则
    /// </summary>
    [Serializable]
    public class Earth : BasicRule
    {
    }
}
