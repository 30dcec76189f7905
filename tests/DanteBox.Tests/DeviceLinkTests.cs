/*
 * Runs DevManager against an in-process DspDeviceServer on the configured device port. The tests
 * check search, query, network settings, login with topology download, parameter sending, recover
 * and logoff. The constructor starts two devices, clears DevManager's static state and subscribes
 * a recorder to each event, so every test sees an ordered queue of event name, sender and
 * arguments. Dispose logs off, removes the handlers and stops the server. Because the answers
 * arrive on other threads, the tests poll with WaitFor instead of asserting at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DspDevice;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.Configuration;
using Tiger.bas.Core.Protocal;
using Tiger.bas.DspParams;
using Tiger.bas.Helper;
using Tiger.bas.Manager;
using Xunit;

namespace DanteBox.Tests
{
    /// <summary>
    /// DevManager against the DSP device stand-in, run in this process on the configured port.
    /// </summary>
    [Collection("DevManager")]
    public class DeviceLinkTests : IDisposable
    {
        /// <summary>
        /// These match the first field of the two device lines below, which is how the server picks
        /// the device that a message is addressed to.
        /// </summary>
        private static readonly IPAddress Hall = IPAddress.Parse("127.0.0.2");
        private static readonly IPAddress Room = IPAddress.Parse("127.0.0.3");

        private readonly DspDeviceServer _server;
        private readonly ConcurrentQueue<Tuple<string, object, NetEventArgs>> _events = new ConcurrentQueue<Tuple<string, object, NetEventArgs>>();
        private readonly List<Action> _unsubscribe = new List<Action>();

        public DeviceLinkTests()
        {
            // Only Hall carries the configured topology key; Room's key differs, and that
            // difference is what Refresh filters on.
            _server = new DspDeviceServer(new[]
            {
                "127.0.0.2 Hall 255.255.255.0 127.0.0.1 00-00-00-00-00-02 " + BasicConfig.ModuleInfo.TopoKey,
                "127.0.0.3 Room 255.255.255.0 127.0.0.1 00-00-00-00-00-03 OTHER"
            }, BasicConfig.DevicePort);
            _server.Start();
            // DevManager is static, so devices and topology values from an earlier test would
            // otherwise remain.
            DevManager.AvableDevices.Clear();
            DevManager.CurrentVertex.LoadDefaultTopo();
            On("DeviceSearched", h => DevManager.DeviceSearched += h, h => DevManager.DeviceSearched -= h);
            On("SearchEvent", h => DevManager.SearchEvent += h, h => DevManager.SearchEvent -= h);
            On("DeviceLogined", h => DevManager.DeviceLogined += h, h => DevManager.DeviceLogined -= h);
            On("DeviceLogoff", h => DevManager.DeviceLogoff += h, h => DevManager.DeviceLogoff -= h);
            On("OneDeviceLogoff", h => DevManager.OneDeviceLogoff += h, h => DevManager.OneDeviceLogoff -= h);
            On("TopoDownLoading", h => DevManager.TopoDownLoading += h, h => DevManager.TopoDownLoading -= h);
            On("TopoDownLoaded", h => DevManager.TopoDownLoaded += h, h => DevManager.TopoDownLoaded -= h);
            // This event belongs to the current vertex, not to DevManager.
            On("LoadTopoed", h => DevManager.CurrentVertex.LoadTopoed += h, h => DevManager.CurrentVertex.LoadTopoed -= h);
            On("TopoAnalysised", h => DevManager.TopoAnalysised += h, h => DevManager.TopoAnalysised -= h);
            On("TopoRecoveredAll", h => DevManager.TopoRecoveredAll += h, h => DevManager.TopoRecoveredAll -= h);
        }

        public void Dispose()
        {
            // Logging off here keeps a login from leaking into the next test of the collection.
            if (DevManager.CurrentDevice != null)
            {
                DevManager.LoginOff(DevManager.CurrentDevice);
            }
            // The handlers are removed so that later tests do not add events to this instance's
            // queue.
            _unsubscribe.ForEach(a => a());
            _server.Stop();
        }

        [Fact]
        public void SearchFindsEveryDeviceOnceAndRefreshKeepsTheTopoKey()
        {
            DevManager.SearchDevice();
            // A search gives one answer per device. A second search raises two more events but
            // still leaves each device in the list only once.
            WaitFor(() => Events("DeviceSearched").Count() == 2);
            DevManager.SearchDevice();
            WaitFor(() => Events("DeviceSearched").Count() == 4);

            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, DevManager.AvableDevices.Select(d => d.Ip.ToString()).OrderBy(s => s));
            Assert.Equal(new[] { Hall, Room }, Events("DeviceSearched").Select(e => e.Item3.Ip).Distinct().OrderBy(ip => ip.ToString()));
            Assert.Equal(4, Events("SearchEvent").Count());

            // Refresh with Hall's key leaves only Hall in the list and raises one more
            // SearchEvent.
            DevManager.Refresh(BasicConfig.ModuleInfo.TopoKey);
            Assert.Equal("Hall", DevManager.AvableDevices.Single().DeviceName);
            Assert.Equal(5, Events("SearchEvent").Count());
        }

        [Fact]
        public void GetSpecialDevInfoAsksOneDeviceAndNetworkSettingsShowInALaterSearch()
        {
            DevManager.GetSpecialDevInfo(Room);
            WaitFor(() => Events("DeviceSearched").Any());
            var room = DevManager.AvableDevices.Single();
            Assert.Equal(Room, Events("DeviceSearched").Single().Item3.Ip);
            Assert.Equal("00-00-00-00-00-03", room.DevInfo.MainCtrlInfo.netcfginfo.ncMac);

            // The device takes the new address, so the later search finds Room at 127.0.0.4.
            DevManager.SetNetConfig(room, IPAddress.Parse("127.0.0.4"), IPAddress.Parse("255.255.0.0"), IPAddress.Parse("127.0.0.254"));
            WaitFor(() => room.Ip.ToString() == "127.0.0.4");
            DevManager.AvableDevices.Clear();
            DevManager.SearchDevice();
            // The count is three: the earlier query plus one answer from each device.
            WaitFor(() => Events("DeviceSearched").Count() == 3);

            var moved = DevManager.AvableDevices.Single(d => d.DeviceName == "Room");
            Assert.Equal("127.0.0.4", moved.Ip.ToString());
            Assert.Equal("255.255.0.0", moved.Mask.ToString());
            Assert.Equal("127.0.0.254", Encoding.Default.GetString(StringHelper.GetValBytes(moved.DevInfo.MainCtrlInfo.netcfginfo.ncGateWay)));
        }

        [Fact]
        public void LoginDownloadsTheStoredValuesInNumberedChunks()
        {
            // With 25 stored values and 20 per download message, total = (25 + 19) / 20 = 2
            // messages, numbered 1/2 and 2/2.
            for (var i = 0; i < 25; i++)
            {
                _server.Devices[0].Values["InputSource\t" + i + "\tChanGain"] = "-300";
            }
            // Input 30 is not among the stored keys, so its value, set before login, shows whether
            // the download resets it.
            var unstored = (Inputter)DevManager.CurrentVertex.DspParamDic["InputSource"][30];
            unstored.ChanGain.Value = -2000;

            LoginTo(Hall);

            Assert.Equal(Hall, DevManager.Ip);
            Assert.True(DevManager.CurrentDevice.IsConnect);
            Assert.Equal(Hall, DevManager.CurrentDevice.Ip);
            // The events of a login arrive in this order, with one TopoDownLoading for each
            // message.
            Assert.Equal(new[] { "DeviceLogined", "TopoDownLoading", "TopoDownLoading", "TopoDownLoaded", "LoadTopoed", "TopoAnalysised" },
                _events.Select(e => e.Item1));
            Assert.Equal(new[] { "1/2", "2/2" }, Events("TopoDownLoading").Select(e => (TagNetMsg)e.Item3.Obj).Select(m => m.MsgNum + "/" + m.MsgTotalnum));
            Assert.All(DevManager.CurrentVertex.DspParamDic["InputSource"].Take(25), p => Assert.Equal(-300, ((Inputter)p).ChanGain.Value));
            // A value that the device does not store is back at its default, and the device was not sent it.
            Assert.Equal(0, unstored.ChanGain.Value);
            Assert.Equal(25, _server.Devices[0].Values.Count);
        }

        [Fact]
        public void MuteSwitchedOnWhileLoggedInReachesTheDevice()
        {
            LoginTo(Hall);
            var view = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), 0);

            view.Mute.Value = true;

            string stored = null;
            // The server stores the text of the value, so true arrives as "True".
            WaitFor(() => _server.Devices[0].Values.TryGetValue("InputSource\t0\tMute", out stored));
            Assert.Equal("True", stored);
        }

        [Fact]
        public void RecoverAllTopoClearsTheDeviceAndLoginOffLeavesIt()
        {
            _server.Devices[0].Values["InputSource\t1\tMute"] = "True";
            LoginTo(Hall);
            var hall = DevManager.CurrentDevice;

            // RECOVER makes the server drop every stored value.
            DevManager.RecoverAllTopo(DevManager.Ip);
            WaitFor(() => Events("TopoRecoveredAll").Any());
            Assert.Empty(_server.Devices[0].Values);

            DevManager.LoginOff(hall);
            Assert.False(hall.IsConnect);
            Assert.Null(DevManager.CurrentDevice);
            Assert.Same(hall, Events("OneDeviceLogoff").Single().Item2);
            Assert.Same(hall, Events("DeviceLogoff").Single().Item2);
            // The LOGOFF message is handled on the server's own thread, so its flag is polled.
            WaitFor(() => !_server.Devices[0].IsLogin);
        }

        [Fact]
        public void LoginToAnAddressWithoutDeviceRaisesNothing()
        {
            DevManager.Login(IPAddress.Parse("127.0.0.9"));
            // No device has this address, so no answer comes; the test waits a second before
            // checking that nothing was raised.
            Thread.Sleep(1000);

            Assert.Empty(_events);
            Assert.Null(DevManager.CurrentDevice);
        }

        private void LoginTo(IPAddress ip)
        {
            DevManager.Login(ip);
            // TopoAnalysised is the last event of a login, so the download has finished when it
            // arrives.
            WaitFor(() => Events("TopoAnalysised").Any());
            Assert.True(_server.Devices.Single(d => d.Ip == ip.ToString()).IsLogin);
        }

        private void On(string name, Action<EventHandler<NetEventArgs>> add, Action<EventHandler<NetEventArgs>> remove)
        {
            // The handler is kept in a local so that the same delegate can be removed later.
            EventHandler<NetEventArgs> handler = (s, e) => _events.Enqueue(Tuple.Create(name, s, e));
            add(handler);
            _unsubscribe.Add(() => remove(handler));
        }

        private IEnumerable<Tuple<string, object, NetEventArgs>> Events(string name)
        {
            // ToList takes a snapshot, because events keep arriving from other threads.
            return _events.Where(e => e.Item1 == name).ToList();
        }

        private static void WaitFor(Func<bool> done)
        {
            // Fails the test if the condition is not met within 5 seconds.
            Assert.True(SpinWait.SpinUntil(done, 5000));
        }
    }
}
