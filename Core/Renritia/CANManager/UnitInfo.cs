/*
 * Plain holder for one unit's identity: trailer id, unit and controller serial numbers, main micro
 * software version, model, two evaporator config strings and region. Every property is a direct
 * get/set with no checks, so each value stays null until it is set.
 */
namespace Renritia.CANManager
{
	public class UnitInfo
	{
		private string _trailerID;
		private string _unitSerialNumber;
		private string _controllerSerialNumber;
		private string _mainMicroSWVersion;
		private Model _unitModel;
		private string _c2EvapConfig;
		private string _c3EvapConfig;
		private string _region;

		public string TrailerID
		{
			get { return _trailerID; }
			set { _trailerID = value; }
		}

		public string UnitSerialNumber
		{
			get { return _unitSerialNumber; }
			set { _unitSerialNumber = value; }
		}
		
		public string ControllerSerialNumber
		{
			get { return _controllerSerialNumber; }
			set { _controllerSerialNumber = value; }
		}
		
		public string MainMicroSWVersion
		{
			get { return _mainMicroSWVersion; }
			set { _mainMicroSWVersion = value; }
		}
		
		/// <summary>
		/// Stores a reference to the Model object, so changes made to that Model also show through
		/// this property.
		/// </summary>
		public Model UnitModel
		{
			get { return _unitModel; }
			set { _unitModel = value; }
		}

		public string C2EvapConfig
		{
			get { return _c2EvapConfig; }
			set { _c2EvapConfig = value; }
		}

		public string C3EvapConfig
		{
			get { return _c3EvapConfig; }
			set { _c3EvapConfig = value; }
		}
		public string Region
		{
			get { return _region; }
			set { _region = value; }
		}
	}
}
