// Replacement for the DirectShowLib library, which no package registry here serves. It holds
// only what Camera.getCameraID calls: DsDevice.GetDevicesOfCat, DsDevice.DevicePath and
// FilterCategory.VideoInputDevice. The devices come from DirectShow's system device enumerator.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        // CLSID_VideoInputDeviceCategory
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class DsDevice
    {
        // CLSID_SystemDeviceEnum
        private static readonly Guid CLSID_SYSTEM_DEVICE_ENUM = new Guid("62BE5D10-60EB-11d0-BD3B-00A0C911CE86");

        private readonly string mDevicePath;

        private DsDevice(string devicePath)
        {
            mDevicePath = devicePath;
        }

        public string DevicePath
        {
            get
            {
                return mDevicePath;
            }
        }

        /// <summary>
        /// Lists the devices of one filter category, in the enumerator's order. A category with no
        /// device gives an empty array.
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            List<DsDevice> devices = new List<DsDevice>();
            ICreateDevEnum devEnum = (ICreateDevEnum)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_SYSTEM_DEVICE_ENUM));
            IEnumMoniker enumMoniker;
            // S_FALSE with no enumerator means the category is empty.
            if (devEnum.CreateClassEnumerator(ref filterCategory, out enumMoniker, 0) != 0 || enumMoniker == null)
            {
                Marshal.ReleaseComObject(devEnum);
                return devices.ToArray();
            }

            IMoniker[] moniker = new IMoniker[1];
            while (enumMoniker.Next(1, moniker, IntPtr.Zero) == 0)
            {
                devices.Add(new DsDevice(readDevicePath(moniker[0])));
                Marshal.ReleaseComObject(moniker[0]);
            }
            Marshal.ReleaseComObject(enumMoniker);
            Marshal.ReleaseComObject(devEnum);
            return devices.ToArray();
        }

        /// <summary>
        /// Reads "DevicePath" from the moniker's property bag; a device without one gives "".
        /// </summary>
        private static string readDevicePath(IMoniker moniker)
        {
            Guid bagId = typeof(IPropertyBag).GUID;
            object bagObject;
            moniker.BindToStorage(null, null, ref bagId, out bagObject);
            IPropertyBag bag = (IPropertyBag)bagObject;
            object value;
            int hr = bag.Read("DevicePath", out value, IntPtr.Zero);
            Marshal.ReleaseComObject(bag);
            return (hr == 0 && value != null) ? value.ToString() : string.Empty;
        }
    }

    [ComImport, Guid("29840822-5B84-11D0-BD3B-00A0C911CE86"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICreateDevEnum
    {
        [PreserveSig]
        int CreateClassEnumerator([In] ref Guid clsidDeviceClass, out IEnumMoniker enumMoniker, [In] int flags);
    }

    [ComImport, Guid("55272A00-42CB-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPropertyBag
    {
        [PreserveSig]
        int Read([In, MarshalAs(UnmanagedType.LPWStr)] string propName, [Out, MarshalAs(UnmanagedType.Struct)] out object value, [In] IntPtr errorLog);
    }
}
