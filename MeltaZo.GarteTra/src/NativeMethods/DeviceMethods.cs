/*
 * Declares managed mirrors of the Windows device-broadcast definitions. These are the event codes
 * carried in a device-change message's wParam, the device type codes found in each broadcast
 * header, and sequential structures whose fields line up with the native layouts. A received
 * lParam can therefore be marshalled into the matching structure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;


namespace MeltaZo.GarteTra.NativeMethods {
	public class DeviceMethods {
		
		public DeviceMethods(){
		}

		/// <summary>
		/// Matches the header that starts every broadcast, so reading Type first tells which fuller
		/// structure the same pointer holds.
		/// </summary>
		public struct BroadcastHeader {
			public int Size;
			public DeviceType Type;
			/// <summary>
			/// Fills the native reserved slot so the managed field offsets and size match the
			/// native header.
			/// </summary>
			int Reserved;
		}

		public struct Volume {
			public int Size;
			public DeviceType Type;
			int Reserved;
			/// <summary>
			/// Mask carries one bit per drive letter, with bit 0 for A, so a value of 0x4 means
			/// drive C.
			/// </summary>
			public int Mask;
			public int Flags;
		}

		// Device events
		public enum DeviceEvent {
			DBT_CONFIGCHANGECANCELED = 0x0019,
			DBT_CONFIGCHANGED = 0x0018,
			DBT_DEVICEARRIVAL = 0x8000,
			DBT_DEVICEQUERYREMOVE = 0x8001,
			DBT_DEVICEQUERYREMOVEFAILED = 0x8002,
			DBT_DEVICEREMOVEPENDING = 0x8003,
			DBT_DEVICEREMOVECOMPLETE = 0x8004,
			DBT_DEVICETYPESPECIFIC = 0x8005,
			DBT_CUSTOMEVENT = 0x8006,
			DBT_DEVNODES_CHANGED = 0x0007,
			DBT_QUERYCHANGECONFIG = 0x0017,
			DBT_USERDEFINED = 0xFFFF
		}

		public enum DeviceType {
			DBT_DEVTYP_OEM = 0x00000000,
			DBT_DEVTYP_DEVNODE = 0x00000001,
			DBT_DEVTYP_VOLUME = 0x00000002,
			DBT_DEVTYP_PORT = 0x00000003,
			DBT_DEVTYP_NET = 0x00000004,
			DBT_DEVTYP_DEVICEINTERFACE = 0x00000005,
			DBT_DEVTYP_HANDLE = 0x00000006
		}

		public enum VolumeFlags {
			/// <summary>
			/// Media marks a change to the media in a drive rather than to the drive itself, and
			/// Net marks a network volume.
			/// </summary>
			Media = 0x0001,
			Net = 0x0002
		}

		public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
		public const int DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;

		public static Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");
		// Structures needed for registering for device events

		[StructLayout(LayoutKind.Sequential)]
		public class DEV_BROADCAST_DEVICEINTERFACE {
			/// <summary>
			/// dbcc_size must hold the byte size of the whole structure before it is passed to the
			/// system, since the receiver reads that field to tell how much data follows.
			/// </summary>
			public int dbcc_size;
			public int dbcc_devicetype;
			public int dbcc_reserved;
			public Guid dbcc_classguid;
			public short dbcc_name;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct DEV_BROADCAST_HANDLE {
			public int dbch_size;
			public int dbch_devicetype;
			public int dbch_reserved;
			public IntPtr dbch_handle;
			public IntPtr dbch_hdevnotify;
			public Guid dbch_eventguid;
			public int dbch_nameoffset;
			public byte dbch_data;
			public byte dbch_data1;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct DEV_BROADCAST_VOLUME {
			public int dbcv_size;
			public int dbcv_devicetype;
			public int dbcv_reserved;
			public int dbcv_unitmask;
		}
	}
}    
