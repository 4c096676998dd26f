/*
 * How a picked set of texts is ordered. The add-in's modes are single bits in the order
 * TextManager lists them, since the program sends GetText the mode as a plain number (1 for
 * ClickingOrder, 256 for ClickingOrderWithAttr); the program's own modes, which it handles itself,
 * follow from 512.
 */
namespace EnumCollection
{
    public enum DBSortMode
    {
        None = 0,
        none = None,
        /// <summary>
        /// 选择顺序
        /// </summary>
        ClickingOrder = 1 << 0,
        ClickingOrderWithorLines = 1 << 1,
        ClickingOrderWithChar = 1 << 2,
        /// <summary>
        /// 字符顺序
        /// </summary>
        CharOrder = 1 << 3,
        xclickOrder = 1 << 4,
        ClickingOrder_BSWG = 1 << 5,
        GeometricDict = 1 << 6,
        CountDescending = 1 << 7,
        ClickingOrderWithAttr = 1 << 8,
        FindArgument = 1 << 9,
        最大范围,
        Equipment,
        factory,
        ductalias,
        airductsize,
        material,
        TEXT,
        fq,
        newSymbol,
        PLC,
        COMPONENTS,
        楼栋_管理编号,
        FilterAndSort,
        选择顺序,
        字母顺序,
        字母顺序_单行,
        混搭,
        替换字符串,
        余隔_数字文本_6m6m_办公,
        余隔_数字文本_6m6m_册子,
        单行文本余隔_动力_生火,
        合并表格
    }
}
