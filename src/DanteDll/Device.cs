/*
 * Builds a managed snapshot of one native device. The constructor reads its name, default name,
 * type string and every receive channel, then every transmit channel, through CDevice into a
 * single list, and later lookups index that list by direction and 1-based number. SetChArg works
 * as a small command interpreter over that snapshot: with a null value it prints a cached field,
 * otherwise it forwards the change to the native device, where "-" means clear. Writes do not
 * refresh the cached Channel objects, so printed values reflect the state read at construction
 * until the Device is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static DanteDll.CDeviceDll;

namespace DanteDll {
    public class Device {
        private string name_;
        private string defaultName_;
        private string types_;
        private int rxChCnt_;
        private int txChCnt_;
        private CDevice cDevice_;
        /// <summary>
        /// Holds receive channels first, then transmit channels; GetChannel relies on this order to
        /// find a transmit channel by offset.
        /// </summary>
        private List<Channel> channels_ = new List<Channel>();
        public Device(IntPtr device) {
            cDevice_ = new CDevice(device);
            name_ = cDevice_.GetName();
            defaultName_ = cDevice_.GetDefaultName();
            types_ = cDevice_.GetTypesStr();
            // Two passes: i=0 reads receive channels and i=1 reads transmit channels, so the
            // counts and the list order follow that sequence.
            for (int i = 0; i < 2; ++i) {
                bool isRx = i == 0;
                int chCnt = Device_GetChCount(device, isRx);
                if (isRx) {
                    rxChCnt_ = chCnt;
                } else {
                    txChCnt_ = chCnt;
                }
                for (int ch = 0; ch < chCnt; ++ch) {
                    Channel channel = new Channel();
                    channel.isRx = isRx;
                    // Each Channel's fields are filled once here through out parameters and are
                    // not read again later.
                    cDevice_.GetCh(device, isRx, ch,
                                   out channel.id, out channel.name, out channel.label, out channel.mute, out channel.enable, out channel.refLevel);
                    channels_.Add(channel);
                }
            }
        }
        /// <summary>
        /// The index is 1-based within one direction, and an out-of-range index returns null.
        /// Example: with 4 rx and 2 tx channels, GetChannel(false, 2) becomes index 6 and returns
        /// channels_[5], the second transmit channel.
        /// </summary>
        public Channel GetChannel(bool isRx, int index) {
            int chCnt = GetChannelCount(isRx);
            if (index < 1 || index > chCnt) {
                return null;
            }
            if (!isRx) {
                index += rxChCnt_;
            }
            return channels_[index - 1];
        }
        public int GetChannelCount(bool isRx) {
            return isRx ? rxChCnt_ : txChCnt_;
        }
        /// <summary>
        /// An id of 0 applies the same argument to every channel of the direction by recursing with
        /// ids 1..count. A null argName prints the whole channel, a null value prints one cached
        /// field, and any other value is sent to the device. The value "-" clears: it passes a null
        /// name or label, false for enable and mute, or calls ClearTxChRefLevel.
        /// </summary>
        public void SetChArg(bool isRx, int id, string argName, string value) {
            int chCnt = GetChannelCount(isRx);
            if (id == 0) {
                for (int i = 0; i < chCnt; ++i) {
                    if (value == null) {
                        // value==nullのときはid表示される
                        Console.Write("{0}: ", i+1);
                    }
                    SetChArg(isRx, i + 1, argName, value);
                }
                return;
            }
            if (id < 1 || id > chCnt) {
                Console.WriteLine("{0} must be in 1-{1}.", id, chCnt);
                return;
            }
            Channel channel = GetChannel(isRx, id);
            switch (argName) {
                case null:
                    Console.WriteLine(channel);
                    break;
                case "comment":
                    // rx coment must-be-with '-' to clear
                    if (isRx) {
                        if (value == null) {
                            Console.WriteLine(channel.name);
                        } else {
                            cDevice_.SetRxChName(id, value == "-" ? null : value);
                        }
                    } else {
                        // Transmit channels have no comment argument, so this jumps to the usage
                        // message.
                        goto default;
                    }
                    break;
                case "label":
                    if (isRx) {
                        goto default;
                    }
                    if (value == null) {
                        Console.WriteLine(channel.label);
                    } else {
                        cDevice_.SetTxChLabel(id, value == "-" ? null : value);
                    }
                    break;
                case "enable":
                    if (isRx) {
                        goto default;
                    }
                    if (value == null) {
                        Console.WriteLine(channel.enable);
                    } else {
                        // bool.Parse accepts only true/false text in any case; other text throws
                        // FormatException, which this method does not catch.
                        cDevice_.SetTxChEnabled(id, !(value == "-") && bool.Parse(value));
                    }
                    break;
                case "reflevel":
                    if (isRx) {
                        goto default;
                    }
                    if (value == null) {
                        Console.WriteLine(channel.refLevel);
                    } else {
                        if (value == "-") {
                            cDevice_.ClearTxChRefLevel(id);
                        } else {
                            // int.Parse throws on non-numeric text, and the exception is not
                            // caught here.
                            cDevice_.SetTxChRefLevel(id, int.Parse(value));
                        }
                    }
                    break;
                case "mute":
                    // rx must be with '-' to clear
                    if (value == null) {
                        Console.WriteLine(channel.mute);
                    } else {
                        // Mute is the only argument accepted for both directions.
                        cDevice_.SetChMuted(isRx, id, !(value == "-") && bool.Parse(value));
                    }
                    break;
                default:
                    if (isRx) {
                        Console.WriteLine("argName '{0}' must be mute/comment", argName);
                    } else {
                        Console.WriteLine("argName '{0}' must be mute/label", argName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes a header line with name, default name and types, then one indented line per
        /// channel, receive channels before transmit channels.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("name={0} defaultName={1} types={2}\n", name_, defaultName_, types_);
            foreach (Channel ch in channels_) {
                sb.AppendFormat("  {0}\n", ch);
            }
            return sb.ToString();
        }
        public string GetName() {
            return name_;
        }
        public void Rename(string name) {
            cDevice_.Rename(name);
        }
        public UInt32 GetIp() {
            return cDevice_.GetIp();
        }
    }
}
