using System;
using System.Collections.Generic;
using System.Management;

namespace Renritia.Common.USB
{
    /// <summary>
    /// The drives a plug/unplug event names: the inserted removable disk, empty when one was removed.
    /// </summary>
    public class USBMassStorageDeviceArgs : EventArgs
    {
        public List<string> DiskName { get; set; } = new List<string>();
    }

    /// <summary>
    /// Watches removable disks (Win32_LogicalDisk, DriveType 2) coming and going through WMI and
    /// raises OnUSBDeviceChangeEvent for each. One watcher runs at a time; starting again replaces it.
    /// WMI exists on Windows only: elsewhere nothing is watched.
    /// </summary>
    public class USBMassStorageDeviceChangeEvent
    {
        private static ManagementEventWatcher managementWatcher;

        public event EventHandler<USBMassStorageDeviceArgs> OnUSBDeviceChangeEvent;

        public void StartUSBDeviceWatcher()
        {
            StopManagementWatcher();
            try
            {
                WqlEventQuery query = new WqlEventQuery("__InstanceOperationEvent", TimeSpan.FromSeconds(2),
                    "(__CLASS = '__InstanceCreationEvent' OR __CLASS = '__InstanceDeletionEvent')" +
                    " AND TargetInstance ISA 'Win32_LogicalDisk' AND TargetInstance.DriveType = 2");
                ManagementEventWatcher watcher = new ManagementEventWatcher(query);
                watcher.EventArrived += Watcher_EventArrived;
                watcher.Start();
                managementWatcher = watcher;
            }
            catch (Exception) { }
        }

        public static void StopManagementWatcher()
        {
            ManagementEventWatcher watcher = managementWatcher;
            managementWatcher = null;
            if (watcher == null)
                return;
            try
            {
                watcher.Stop();
                watcher.Dispose();
            }
            catch (Exception) { }
        }

        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            USBMassStorageDeviceArgs args = new USBMassStorageDeviceArgs();
            if (e.NewEvent.ClassPath.ClassName == "__InstanceCreationEvent")
            {
                ManagementBaseObject disk = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                args.DiskName.Add(disk["Name"].ToString());
            }
            OnUSBDeviceChangeEvent?.Invoke(this, args);
        }
    }
}
