/*
 * Holds a model's names, type, family, mapping id and an optional StringBuilder of messages as
 * plain get/set properties with no checks. CANExtract reads the DisplayName of the Model returned
 * for a mapping id.
 */
using System.Text;

namespace Renritia.CANManager
{
	public class Model
	{
		private string _name;
		private string _displayName;
		private string _type;
		private int _modelFamily;
		private int _mappingId;
		private StringBuilder _messages;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int ModelFamily
		{
			get { return _modelFamily; }
			set { _modelFamily = value; }
		}

		public int MappingId
		{
			get { return _mappingId; }
			set { _mappingId = value; }
		}

		public StringBuilder Messages
		{
			get { return _messages; }
			set { _messages = value; }
		}
	}
}
