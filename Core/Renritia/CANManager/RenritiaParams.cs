/*
 * Describes unit parameters through a container of four typed lists and a base parameter that
 * pairs a value-type tag, an integer id and a boxed value. Four subclasses, for config and
 * functional byte and float parameters, each fix the value-type tag and hide ParamEnumID with an
 * enum-typed property of their own. Their constructors write the id twice, to the enum property
 * and, cast to int, to the base property, so code holding the base type still sees the numeric id.
 */
using System.Collections.Generic;

namespace Renritia.CANManager
{
	/// <summary>
	/// Each list is null until it is assigned; nothing in this class creates them.
	/// </summary>
	public class RenritiaParams
	{

		private List<RenritiaCANConfigByteParameter> _configByteParams;
		private List<RenritiaCANConfigFloatParameter> _configFloatParams;
		private List<RenritiaCANFunctionalByteParameter> _funcByteParams;
		private List<RenritiaCANFunctionalFloatParameter> _funcFloatParams;

		public List<RenritiaCANConfigByteParameter> ConfigByteParams
		{
			get { return _configByteParams; }
			set { _configByteParams = value; }
		}
		public List<RenritiaCANConfigFloatParameter> ConfigFloatParams
		{
			get { return _configFloatParams; }
			set { _configFloatParams = value; }
		}
		public List<RenritiaCANFunctionalByteParameter> FuncByteParams
		{
			get { return _funcByteParams; }
			set { _funcByteParams = value; }
		}
		public List<RenritiaCANFunctionalFloatParameter> FuncFloatParams
		{
			get { return _funcFloatParams; }
			set { _funcFloatParams = value; }
		}
	}

	public class RenritiaCANParameter
	{
		private CANEnums.RENRITIA_PARAM_VALUE_TYPE _paramValueType;
		private int _paramEnumID;
		/// <summary>
		/// Its runtime type follows the constructor used: an int from the three-argument
		/// constructor, or null from the parameterless one unless set later.
		/// </summary>
		private object _paramValue;

		public CANEnums.RENRITIA_PARAM_VALUE_TYPE ParamValueType
		{
			get { return _paramValueType; }
			set { _paramValueType = value; }
		}

		public int ParamEnumID
		{
			get { return _paramEnumID; }
			set { _paramEnumID = value; }
		}
		public object ParamValue
		{
			get { return _paramValue; }
			set { _paramValue = value; }
		}

		public RenritiaCANParameter()
		{
		}

		public RenritiaCANParameter(CANEnums.RENRITIA_PARAM_VALUE_TYPE valueType, int enumID, int value)
		{
			_paramValueType = valueType;
			_paramEnumID = enumID;
			_paramValue = value;
		}
	}

	public class RenritiaCANConfigByteParameter : RenritiaCANParameter
	{
		private CANEnums.RENRITIA_CONFIG_PARAM_BYTE_ENUM _paramEnumID;
		/// <summary>
		/// Hides the base int ParamEnumID: a reference typed as this class reads the enum field,
		/// while one typed as RenritiaCANParameter reads the int. A later assignment through either
		/// property updates only that copy.
		/// </summary>
		public new CANEnums.RENRITIA_CONFIG_PARAM_BYTE_ENUM ParamEnumID
		{
			get { return _paramEnumID; }
			set { _paramEnumID = value; }
		}
		/// <summary>
		/// Leaves ParamValue null; the two-argument form stores any object as the value.
		/// </summary>
		public RenritiaCANConfigByteParameter(CANEnums.RENRITIA_CONFIG_PARAM_BYTE_ENUM enumID)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_BYTE;
			this.ParamEnumID = enumID; 
			// Keeps the base id equal to the enum's number so base-typed code sees the same id.
			base.ParamEnumID = (int)enumID;
		}

		public RenritiaCANConfigByteParameter(CANEnums.RENRITIA_CONFIG_PARAM_BYTE_ENUM enumID, object value)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_BYTE;
			this.ParamEnumID = enumID;
			this.ParamValue = value;
			base.ParamEnumID = (int)enumID;
		}
	}

	public class RenritiaCANConfigFloatParameter : RenritiaCANParameter
	{
		private CANEnums.RENRITIA_CONFIG_PARAM_FLOAT_ENUM _paramEnumID;
		/// <summary>
		/// Hidden the same way as in the config byte class; the two ids stay equal only when they
		/// are set together, as the constructors do.
		/// </summary>
		public new CANEnums.RENRITIA_CONFIG_PARAM_FLOAT_ENUM ParamEnumID
		{
			get { return _paramEnumID; }
			set { _paramEnumID = value; }
		}
		public RenritiaCANConfigFloatParameter(CANEnums.RENRITIA_CONFIG_PARAM_FLOAT_ENUM enumID)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_FLOAT;
			this.ParamEnumID = enumID;
			base.ParamEnumID = (int)enumID;
		}

		public RenritiaCANConfigFloatParameter(CANEnums.RENRITIA_CONFIG_PARAM_FLOAT_ENUM enumID, object value)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_FLOAT;
			this.ParamEnumID = enumID;
			this.ParamValue = value;
			base.ParamEnumID = (int)enumID;
		}

	}

	public class RenritiaCANFunctionalByteParameter : RenritiaCANParameter
	{
		/// <summary>
		/// Same hiding; a reference typed as the base class reads the int copy.
		/// </summary>
		private CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM _paramEnumID;
		public new CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM ParamEnumID
		{
			get { return _paramEnumID; }
			set { _paramEnumID = value; }
		}
		public RenritiaCANFunctionalByteParameter(CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM enumID)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_BYTE;
			this.ParamEnumID = enumID;
			base.ParamEnumID = (int)enumID;
		}

		public RenritiaCANFunctionalByteParameter(CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM enumID, object value)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_BYTE;
			this.ParamEnumID = enumID;
			this.ParamValue = value;
			base.ParamEnumID = (int)enumID;
		}
	}

	public class RenritiaCANFunctionalFloatParameter : RenritiaCANParameter
	{
		/// <summary>
		/// Same hiding; a reference typed as the base class reads the int copy.
		/// </summary>
		private CANEnums.RENRITIA_FUNC_PARAM_FLOAT_ENUM _paramEnumID;
		public new CANEnums.RENRITIA_FUNC_PARAM_FLOAT_ENUM ParamEnumID
		{
			get { return _paramEnumID; }
			set { _paramEnumID = value; }
		}
		public RenritiaCANFunctionalFloatParameter(CANEnums.RENRITIA_FUNC_PARAM_FLOAT_ENUM enumID)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT;
			this.ParamEnumID = enumID;
			base.ParamEnumID = (int)enumID;
		}

		public RenritiaCANFunctionalFloatParameter(CANEnums.RENRITIA_FUNC_PARAM_FLOAT_ENUM enumID, object value)
		{
			this.ParamValueType = CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT;
			this.ParamEnumID = enumID;
			this.ParamValue = value;
			base.ParamEnumID = (int)enumID;
		}
	}
}
