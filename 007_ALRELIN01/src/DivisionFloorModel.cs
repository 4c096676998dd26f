/*
 * A floor-division record that extends the base record with string fields for layer height, bottom
 * elevation, repeated layer count, division scope, building area, remark and handles.
 */
namespace ALRELIN._0._1
{
	public class DivisionFloorModel : BaseModel
	{
		private string _layerheight;

		private string _bottomlevation;

		private string _samenumberoflayers;

		private string _divisionscope;

		private string _areaofibuilding;

		/// <summary>
		/// This field is separate from the base Remark, because C# names are case-sensitive.
		/// Setting remark here leaves the inherited Remark unchanged.
		/// </summary>
		private string _remark;

		private string _handles;

		public string layerheight
		{
			get
			{
				return this._layerheight;
			}
			set
			{
				this._layerheight = value;
			}
		}

		public string bottomlevation
		{
			get
			{
				return this._bottomlevation;
			}
			set
			{
				this._bottomlevation = value;
			}
		}

		public string samenumberoflayers
		{
			get
			{
				return this._samenumberoflayers;
			}
			set
			{
				this._samenumberoflayers = value;
			}
		}

		public string divisionscope
		{
			get
			{
				return this._divisionscope;
			}
			set
			{
				this._divisionscope = value;
			}
		}

		public string areaofibuilding
		{
			get
			{
				return this._areaofibuilding;
			}
			set
			{
				this._areaofibuilding = value;
			}
		}

		public string remark
		{
			get
			{
				return this._remark;
			}
			set
			{
				this._remark = value;
			}
		}

		public string Handles
		{
			get
			{
				return this._handles;
			}
			set
			{
				this._handles = value;
			}
		}

		public DivisionFloorModel()
		{
		}
	}
}
