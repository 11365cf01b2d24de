/*
 * Keeps a firmware image loaded from resources when the object is built, plus a model number, a
 * destination string and an edited flag that callers read and set freely.
 */
namespace GARDAREL
{
	internal partial class DataManager
	{
		private byte[] _BinaryData;
		private string[] _Firmware;
		private int currentModel;
		private string currentDestination;
		private bool edited;
		/// <summary>
		/// The firmware image comes from the program's resources.
		/// </summary>
		internal DataManager()
		{
			_BinaryData = Properties.YCE01Resources.Firmware;
		}
		internal int CurrentModel
		{
			get
			{
				return currentModel;
			}
			set
			{
				currentModel = value;
			}
		}
		internal string CurrentDestination
		{
			get
			{
				return currentDestination;
			}
			set
			{
				currentDestination = value;
			}
		}
		/// <summary>
		/// Nothing in this class sets this flag, so callers must set and clear it themselves.
		/// </summary>
		internal bool Edited
		{
			get
			{
				return edited;
			}
			set
			{
				edited = value;
			}
		}
		/// <summary>
		/// Returns the array itself, so callers can still change its bytes even though the property
		/// has no setter.
		/// </summary>
		internal byte[] BinaryData
		{
			get
			{
				return _BinaryData;
			}
		}
		internal string[] Firmware
		{
			get
			{
				return _Firmware;
			}
		}
	}
}
