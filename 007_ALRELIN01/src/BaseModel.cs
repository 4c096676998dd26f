/*
 * A base record for model types, holding an identifier, name, order number, extension name,
 * calculation and unit, position, code name, remark, operation type, a free-form tag and a Sign
 * value. Each property only reads or writes its own backing field.
 */
using System;

namespace ALRELIN._0._1
{
	/// <summary>
	/// Runtime serialization covers every field, including the object in Tag, so a Tag holding a
	/// non-serializable object makes binary serialization throw.
	/// </summary>
	[Serializable]
	public class BaseModel
	{
		private string _id;

		private string _name;

		/// <summary>
		/// Nullable, so an unset order stays null rather than defaulting to 0.
		/// </summary>
		private int? _orderID;

		private string _extName;

		private string _itemName;

		private string _extCalc;

		private string _position;

		private string _codename;

		private string _extUnit;

		private string _remark;

		private string _oprationType;

		private object _tag;

		private Sign _sign;

		public string ID
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public int? orderID
		{
			get
			{
				return this._orderID;
			}
			set
			{
				this._orderID = value;
			}
		}

		public string ExtName
		{
			get
			{
				return this._extName;
			}
			set
			{
				this._extName = value;
			}
		}

		public string itemName
		{
			get
			{
				return this._itemName;
			}
			set
			{
				this._itemName = value;
			}
		}

		public string ExtCalc
		{
			get
			{
				return this._extCalc;
			}
			set
			{
				this._extCalc = value;
			}
		}

		public string position
		{
			get
			{
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}

		public string codename
		{
			get
			{
				return this._codename;
			}
			set
			{
				this._codename = value;
			}
		}

		public string ExtUnit
		{
			get
			{
				return this._extUnit;
			}
			set
			{
				this._extUnit = value;
			}
		}

		public string Remark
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

		public string oprationType
		{
			get
			{
				return this._oprationType;
			}
			set
			{
				this._oprationType = value;
			}
		}

		public object Tag
		{
			get
			{
				return this._tag;
			}
			set
			{
				this._tag = value;
			}
		}

		public Sign sign
		{
			get
			{
				return this._sign;
			}
			set
			{
				this._sign = value;
			}
		}

		public BaseModel()
		{
		}

		/// <summary>
		/// Chains to the empty constructor, then stores the id through the ID setter.
		/// </summary>
		public BaseModel(string id) : this()
		{
			this.ID = id;
		}

		public BaseModel(string id, string name, int? orderID) : this(id)
		{
			this.name = name;
			this.orderID = orderID;
		}
	}
}
