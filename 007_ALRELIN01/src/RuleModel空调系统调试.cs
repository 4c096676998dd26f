/*
 * The constructor sets 工程量 to 1 once, and both overrides are empty, so SetValue and Refresh change
 * neither it nor systemid.
 */
namespace ALRELIN._0._1
{
    class RuleModel空调系统调试 : RuleModel
    {
        string _工程量;

        public string 工程量
        {
            get { return _工程量; }
            set { _工程量 = value; }
        }

        public RuleModel空调系统调试()
        {
            工程量 = "1";
        }

        public override void SetValue(params string[] values)
        {
        }

        public override void Refresh(object sender = null)
        {
        }
    }
}
