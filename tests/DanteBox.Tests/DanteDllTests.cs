/*
 * Checks the Network, Device and Connect wrappers of DanteDll against a network described by a
 * text file. Open writes that file, points the DANTE_STUB_NETWORK environment variable at it,
 * builds a Network and then deletes the file. Output captures what a call writes to the console.
 * Reread makes the wrapper reload its devices and returns one device by name. The tests cover
 * device and channel listing, setting channel arguments, renaming and subscriptions, and they
 * check that the Retrieve calls report true only when something changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using DanteDll;
using Xunit;

namespace DanteBox.Tests
{
    /// <summary>DanteDll over the native stand-in (stubs/DanteDllC), which reads its network file at Network_Create.</summary>
    public class DanteDllTests
    {
        /// <summary>
        /// Each line is a name, an address and optional rx: or tx: channel lists. The device bare
        /// has no channels and is left out of the device list.
        /// </summary>
        private const string NetworkFile =
            "amp1 127.0.0.11 rx:in1,in2 tx:out1,out2\n" +
            "mic2 127.0.0.12 tx:m1,m2,m3\n" +
            "bare 127.0.0.13\n";

        private static Network Open()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, NetworkFile);
            Environment.SetEnvironmentVariable("DANTE_STUB_NETWORK", path);
            try
            {
                return new Network(20, 20);
            }
            finally
            {
                // The file can be deleted straight away because it is read while the Network is
                // constructed.
                File.Delete(path);
            }
        }

        private static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            // Console output is redirected so that messages the wrapper writes can be asserted.
            // The finally block restores it even when the action throws.
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return writer.ToString();
        }

        private static Device Reread(Network network, string name)
        {
            // Asserting true here also checks that the changes made before this call were seen as
            // a change.
            Assert.True(network.RetrieveDevices());
            return network.GetDevice(name);
        }

        [Fact]
        public void RetrieveDevices_ListsDevicesWithChannels_OnlyWhenChanged()
        {
            Network network = Open();

            Assert.True(network.RetrieveDevices());
            Assert.Equal(new[] { "amp1", "mic2" }, network.Devices.Select(d => d.GetName()));
            Device amp = network.GetDevice("amp1");
            // GetIp is the four address bytes, in network order, read as a machine-order UInt32;
            // here the address is 127.0.0.11.
            Assert.Equal(BitConverter.ToUInt32(IPAddress.Parse("127.0.0.11").GetAddressBytes(), 0), amp.GetIp());
            Assert.Equal(2, amp.GetChannelCount(true));
            Assert.Equal(2, amp.GetChannelCount(false));
            Assert.Equal("in2", amp.GetChannel(true, 2).name);
            Channel out1 = amp.GetChannel(false, 1);
            Assert.Equal(new object[] { 1, "out1", "", true }, new object[] { out1.id, out1.name, out1.label, out1.enable });
            // Channel numbers start at 1, so channel 0, and a channel one past the count, both
            // give null.
            Assert.Null(amp.GetChannel(true, 0));
            Assert.Null(amp.GetChannel(false, 3));
            Assert.Equal(3, network.GetDevice("mic2").GetChannelCount(false));

            Assert.False(network.RetrieveDevices());
            // Marking amp1 as changed makes the next RetrieveDevices report true again.
            network.CNetwork.Stale("amp1", 1, 0);
            Assert.True(network.RetrieveDevices());
            network.UpdateDevices();
            Assert.Equal(new[] { "amp1", "mic2" }, network.Devices.Select(d => d.GetName()));
        }

        [Fact]
        public void SetChArg_SetsAndClearsEachArgument()
        {
            Network network = Open();
            Device amp = Reread(network, "amp1");

            amp.SetChArg(true, 1, "comment", "vox");
            amp.SetChArg(true, 2, "mute", "true");
            // Channel 0 applies an argument to every channel of that direction. A null value
            // prints each channel's current value, which is checked below as "1: main\n2: main\n".
            amp.SetChArg(false, 0, "label", "main");
            amp.SetChArg(false, 2, "enable", "false");
            amp.SetChArg(false, 1, "reflevel", "4");
            amp.SetChArg(false, 1, "mute", "true");
            amp = Reread(network, "amp1");
            Assert.Equal("vox", amp.GetChannel(true, 1).name);
            Assert.True(amp.GetChannel(true, 2).mute);
            // Carriage returns are stripped so the check also holds where lines end in \r\n.
            Assert.Equal("1: main\n2: main\n", Output(() => amp.SetChArg(false, 0, "label", null)).Replace("\r", ""));
            Assert.False(amp.GetChannel(false, 2).enable);
            Assert.Equal(4, amp.GetChannel(false, 1).refLevel);
            Assert.True(amp.GetChannel(false, 1).mute);

            // A value of "-" clears the argument: the receive comment falls back to the channel
            // name in1, the label to empty, reflevel to 0 and mute to false.
            amp.SetChArg(true, 1, "comment", "-");
            amp.SetChArg(false, 1, "label", "-");
            amp.SetChArg(false, 1, "reflevel", "-");
            amp.SetChArg(true, 2, "mute", "-");
            amp = Reread(network, "amp1");
            Assert.Equal("in1", amp.GetChannel(true, 1).name);
            Assert.Equal("", amp.GetChannel(false, 1).label);
            Assert.Equal(0, amp.GetChannel(false, 1).refLevel);
            Assert.False(amp.GetChannel(true, 2).mute);

            string said = Output(() =>
            {
                amp.SetChArg(true, 3, "mute", "true");
                amp.SetChArg(true, 1, "label", "x");
                amp.SetChArg(false, 1, "gain", "x");
            });
            Assert.Contains("3 must be in 1-2.", said);
            Assert.Contains("argName 'label' must be mute/comment", said);
            Assert.Contains("argName 'gain' must be mute/label", said);
            // The rejected calls change nothing, so there is nothing new to retrieve.
            Assert.False(network.RetrieveDevices());
        }

        [Fact]
        public void Rename_MovesTheDevice_AndTheOldNameIsMissing()
        {
            Network network = Open();
            Reread(network, "amp1").Rename("stage");

            Device stage = Reread(network, "stage");
            Assert.Contains("defaultName=amp1", stage.ToString());
            Assert.Equal("device 'amp1' not found.", Output(() => Assert.Null(network.GetDevice("amp1"))).Trim());
        }

        [Fact]
        public void Subscribe_MakesAConnect_ThatUnsubscribeRemoves()
        {
            Network network = Open();
            network.CNetwork.Subscribe("amp1", 2, "mic2", "m3");

            Assert.True(network.RetrieveConnects());
            Connect connect = Assert.Single(network.Connects);
            // The text before the colon reads sender/transmit channel=>receiver/receive
            // channel(sender/channel name); m3 is transmit channel 3 of mic2.
            Assert.Equal("mic2/3=>amp1/2(mic2/m3)", connect.ToString().Split(':')[0]);
            ConnectBase wanted = new ConnectBase("mic2", 3, "amp1", 2);
            Assert.Same(connect, network.GetConnect(wanted));
            // A second retrieve with no new subscription reports false.
            Assert.False(network.RetrieveConnects());

            // Renamed receiver and sender: the connect carries the new names.
            Reread(network, "amp1").Rename("stage");
            Reread(network, "mic2").Rename("pod");
            Assert.True(network.RetrieveConnects());
            Assert.Equal("pod/3=>stage/2(pod/m3)", Assert.Single(network.Connects).ToString().Split(':')[0]);
            wanted = new ConnectBase("pod", 3, "stage", 2);

            Assert.True(network.Unsubscribe(wanted));
            Assert.True(network.RetrieveConnects());
            Assert.Empty(network.Connects);
            // Unsubscribing a connect that no longer exists returns false.
            Assert.False(network.Unsubscribe(wanted));
        }
    }
}
