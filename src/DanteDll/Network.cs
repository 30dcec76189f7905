/*
 * Keeps managed caches of the devices and connections seen by a native CNetwork handle and
 * rebuilds them on demand. RetrieveDevices rebuilds the device list only when the native side
 * reports a change, and it does so under the native device lock. RetrieveConnects rebuilds the
 * connection list only when the native retrieve succeeds. Lookups by name or by connection scan
 * these cached lists, so they reflect the last successful retrieve. The Devices and Connects
 * properties hand out the same list instances that the rebuilds clear and refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static DanteDll.CDeviceDll;

namespace DanteDll {
    public class Network {
        private CNetwork cNetwork_;
        private List<Connect> connects_ = new List<Connect>();
        private List<Device> devices_ = new List<Device>();
        public Network(int handleNum, int requestLimit) {
            // The last four constructor arguments are fixed here; only the handle count and the
            // request limit come from the caller.
            cNetwork_ = new CNetwork(handleNum, requestLimit, 1, 1, 3, 5);
        }
        public CNetwork CNetwork {
            get { return cNetwork_; }
        }
        public List<Device> Devices {
            get { return devices_; }
        }
        public List<Connect> Connects {
            get { return connects_; }
        }
        public void DevicesLock() {
            cNetwork_.DevicesLock();
        }
        public void DevicesUnlock() {
            cNetwork_.DevicesUnlock();
        }
        /// <summary>
        /// Returns false and leaves the cached list untouched when no change is reported. Devices
        /// with zero receive and zero transmit channels are skipped, so positions in devices_ need
        /// not match native device indexes.
        /// </summary>
        public bool RetrieveDevices() {
            if (!cNetwork_.GetNetworkChanged()) {
                return false;
            }
            DevicesLock();
            devices_.Clear();
            int devCnt = cNetwork_.GetDeviceCount();
            for (int i = 0; i < devCnt; ++i) {
                IntPtr device = cNetwork_.GetDevice(i);
                if (Device_GetChCount(device, true) != 0 || Device_GetChCount(device, false) != 0) {
                    Device d = new Device(device);
                    devices_.Add(d);
                }
            }
            DevicesUnlock();
            return true;
        }
        /// <summary>
        /// Does the same rebuild as RetrieveDevices but with no change check and no lock taken
        /// here, so callers that need exclusion wrap it in DevicesLock/DevicesUnlock.
        /// </summary>
        public void UpdateDevices() {
            devices_.Clear();
            int devCnt = cNetwork_.GetDeviceCount();
            for (int i = 0; i < devCnt; ++i) {
                IntPtr device = cNetwork_.GetDevice(i);
                if (Device_GetChCount(device, true) != 0 || Device_GetChCount(device, false) != 0) {
                    Device d = new Device(device);
                    devices_.Add(d);
                }
            }
        }
        /// <summary>
        /// Scans linearly, calling Connect.Equals with the ConnectBase, and returns the first match
        /// or null.
        /// </summary>
        public Connect GetConnect(ConnectBase connectBase) {
            foreach (Connect c in Connects) {
                if (c.Equals(connectBase)) {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Makes the native call only when the connection is in the cached list; it clears the
        /// destination channel's subscription by passing null for the two remaining arguments.
        /// </summary>
        public bool Unsubscribe(ConnectBase connectBase) {
            if (GetConnect(connectBase) == null) {
                return false;
            }
            CNetwork.Subscribe(connectBase.dst, connectBase.dstChId, null, null);
            return true;
        }
        public void PrintDevices() {
            foreach (Device device in devices_) {
                System.Console.WriteLine(device);
            }
        }
        public void PrintConnects() {
            foreach (Connect connect in connects_) {
                System.Console.WriteLine(connect);
            }
        }
        /// <summary>
        /// Uses an exact, case-sensitive name match, and the first hit wins. With error true, a
        /// not-found message is printed before null is returned.
        /// </summary>
        public Device GetDevice(string name, bool error=true) {
            foreach (Device device in devices_) {
                if (device.GetName() == name) {
                    return device;
                }
            }
            if (error) System.Console.WriteLine("device '{0}' not found.", name);
            return null;
        }
        /// <summary>
        /// Replaces dst's contents with src's elements, keeping their order.
        /// </summary>
        public static void CopyTo<T>(List<T> src, List<T> dst) {
            dst.Clear();
            foreach (T val in src) {
                dst.Add(val);
            }
        }
        /// <summary>
        /// Compares counts, then checks that each src element is contained in dst using element
        /// Equals. Multiplicity is not compared, so [a, a, b] and [a, b, b] count as equal.
        /// </summary>
        public static bool Equals<T>(List<T> src, List<T> dst) {
            if (src.Count!=dst.Count) {
                return false;
            }
            foreach (T val in src) {
                if (!dst.Contains(val)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// On native failure the previous connection list is kept; on success it is cleared and
        /// refilled with every connection the native side reports.
        /// </summary>
        public bool RetrieveConnects() {
            if(!cNetwork_.RetrieveConnects()) {
                return false;
            }
            this.connects_.Clear();
            int cnt = cNetwork_.GetConnectCount();
            for (int i=0; i<cnt; ++i) {
                Connect c = cNetwork_.GetConnect(i);
                connects_.Add(c);
            }
            return true;
        }
    }
}
