/*
 * Holds the details of one plugged-in USB drive: its identity, display names, software version,
 * file lists, extraction count and space figures, with a shallow copy and a name-based string
 * form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

namespace Renritia.Common.USB
{
    /// <summary>
	/// USBDeviceInfo contains all the required information for a USB Pendrive plugged
	/// into the system
	/// </summary>
	public class USBDeviceInfo 
	{
		#region -- Public Property --
		public Guid DeviceID { get; set; }

		public string DeviceName { get; set; } = "";

		public string DisplayDeviceName { get; set; } = "";

		public USBManager.WelveViaUSBType WelveViaUSBType;

		/// <summary>
		/// Defaults to a zero version string until it is set.
		/// </summary>
		public string SoftwareVersion { get; set; } = "00.00.00";

		/// <summary>
		/// Has no initialiser, so it is null until assigned.
		/// </summary>
		public List<FileInfo> USBConfigFiles { get; set;}

		public int NumberOfExtractions { get; set; }

		public List<FileInfo> DownloadedFiles { get; set; }

		public string USBDriveName { get; set; }

		public string TotalSpace { get; set; }

		public string FreeSpace { get; set; }

		public string USBDriveVolumeLabel { get; set; }

		#endregion

		#region -- Public Methods --


		public object Clone()
		{
			// Makes a shallow copy, so the clone shares the same FileInfo lists as the original.
			return this.MemberwiseClone();
		}

		public override string ToString()
		{
			// Gives an empty string until DeviceName is set.
			return this.DeviceName;
		}
		#endregion
	}
}
