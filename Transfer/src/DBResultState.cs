/*
 * The state a DBResult carries. The program's files test one successful result under many names:
 * func_Click sets Success, func_MesureLength completed, func_AddBlockToCenter 成功, and the add-in
 * sets Create on a measured water line, while the forms compare with OK, yes, 正常, 已完成 and the rest,
 * so all of these name one value. The first member is the value of default(DBResultState), which
 * the program leaves when nothing was picked.
 */
namespace CADLocation
{
    public enum DBResultState
    {
        Error,
        failure,
        Canclecommand,
        canceled,
        busy,
        appnull,
        激活CAD后重试,
        未获取到,
        错误_用户主动退出,
        错误_CAD_无效,
        macthSucceed,
        BlockIdentify,
        NotTracingBeam,
        获取到数量,
        已处理,
        计算式,
        Success,
        completed = Success,
        Create = Success,
        成功 = Success,
        已完成 = Success,
        OK = Success,
        ok = Success,
        yes = Success,
        Successful = Success,
        SUCCESS = Success,
        success = Success,
        Succ = Success,
        Suess = Success,
        正常 = Success,
        正常提取 = Success,
        JustOnce = Success,
        confirm = Success,
        Select = Success
    }
}
