/*
 * Holds one configuration entry as key, value and remark strings; only the key can be read back,
 * the others are write-only.
 */
namespace ALRELIN._0._1
{
	public class ConfigModel
	{
		private string _key;

		private string _value;

		private string _remark;

		public string key
		{
			get
			{
				return this._key;
			}
			set
			{
				this._key = value;
			}
		}

		public string value
		{
			set
			{
				this._value = value;
			}
		}

		public string remark
		{
			set
			{
				this._remark = value;
			}
		}
	}
}
