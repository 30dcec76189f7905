using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace DanteBox.Data
{
    public class DataStructure
    {
        const int DtOthersNameLen = 32;
        const int DtConmonVendorIdLength = 8;
        const int DtFriendlyNameLength = 128;
        const int DtConmonModelIdLength = 8;
        const int DtDeviceIdLength = 8;
        const int DtDeivecesNum = 64;
        public const int DtChannelsNum = 64;
        const int DtFlowsNum = 32;
        const int DtNetSize = 32;
        const int DtSlotsNum = 8;
        const int DtNameLen = 32;
        #region DTLIB_MessageID
        public enum EMsgDtChange
        {
            /// <summary>
            /// Transmit channels changed.
            /// </summary>
            DtChangedTxchannels = 0x00000001,
            /// <summary>
            /// Receive channels changed.
            /// </summary>
            DtChangedRxchannels = 0x00000002,
            /// <summary>
            /// Transmit channel labels changed.
            /// </summary>
            DtChangedTxlabels = 0x00000004,
            /// <summary>
            /// Transmit flows changed.
            /// </summary>
            DtChangedTxflows = 0x00000008,
            /// <summary>
            /// Receive flows changed.
            /// </summary>
            DtChangedRxflows = 0x00000010,
            /// <summary>
            /// Properties of connection changed such as
            /// format or sample rate.
            /// </summary>
            DtChangedProperties = 0x00000020,
            /// <summary>
            /// Combination of all the above indiciating a
            /// major change.
            /// </summary>
            DtChangedAllAbove = 0x00000040,
            /// <summary>
            /// The component count has changed.
            /// </summary>
            DtChangedComponentCount = 0x00000080,
            /// <summary>
            /// Network devices have changed.
            /// </summary>
            DtChangedNetDevices = 0x00000100,
            /// <summary>
            /// The local device name was changed.
            /// </summary>
            DtChangedLocalDeviceName = 0x00000200,
            /// <summary>
            /// The interface status changes such as cable insertion or removal.
            /// </summary>
            DtChangedInterface = 0x00000400,
        }
        #endregion
        #region DTLIB_CommonMessages
        public struct DanteSysReset
        {
            public UInt32 Mode;            /*<  Reset mode. 0 = Reboot, 1 = Factory reset. ( read bytes 0-3 ) */
        }
        public enum EConmonSys
	    {
		    ConmonSysResetSoft = 0,
		    ConmonSysResetFactory = 1
	    }
        public struct DanteClearConf                    // 清除配置
        {
            public UInt32 Action;                             /*<  Action code - see ConmonClear ( read bytes 0-3 ) */
        }

        public enum ConmonClear
	    {
        	ConmonClearConfigQuery = 0,
		    ConmonClearConfigClearAll = 1,
		    ConmonClearConfigKeepIp = 2
	    }

        public struct DanteVersion                      // 获取设备版本
        {
            public byte Major;				/*<  major version ( read byte 0 ) */
	        public byte Minor;				/*<  minor version ( read byte 1 ) */
	        public ushort Bugfix;			/*<  bug fix version ( read bytes 2-3 ) */
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct SerialId                          // 设备ID
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DtDeviceIdLength)]
            public byte[] Data;     /*<  multi byte id ( read bytes 0-7 ) */
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct ManufacturerId                            // 设备商信息
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DtConmonVendorIdLength)]
            public byte[] Data;     /*<  multi byte id ( read bytes 0-7 ) */
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct ModelId                                   // 设备模块信息
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DtConmonModelIdLength)]
            public byte[] Data;     /*<  multi byte id ( read bytes 0-7 ) */
        }

        #endregion
        #region DTLIB_DanteMessages
        public struct DanteOfeVersion
        {
            public DanteVersion SwVersion;                                      // 软件版本
            public DanteVersion FwVersion;                                      // 固件版本
            public DanteVersion ApiVersion;                                     // API版本
            public DanteVersion UbootVersion;                                   // UBoot版本
            public DanteBulid SwBulid;                                          // 软件构建版本
            public DanteBulid FwBulid;                                          // 固件构建版本
            public UInt32 UpgradeVersion;                                       // 升级版本
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DtConmonModelIdLength)]
            public byte[] ModId;                                                // 模块ID
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DtFriendlyNameLength)]
            public byte[] ModelName;                                            // 模块名称
            public UInt32 Cap;                                                  // 功能
            public UInt32 Icap;                                                 // 能力
            public UInt32 Rocap;                                                // 只读功能
            public UInt32 PreferredLinkSpeed;                                   // 首选的连接速度
            public UInt32 DeviceStatus;                                         // 设备状态
            public UInt32 ClockProtocols;                                       // 时钟协议
        }

        public struct DanteManfVersionsStatus                                   // DanteModeManstatus
        {
            public ManufacturerId ManuId;                                       /*<  manufacturer id ( read bytes 0-7 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtFriendlyNameLength)]
            public byte[] ManufacturerName;                                     /*<  manufacturer name, NULL terminated and padded ( read bytes 8-135 ) */
            public ModelId MId;                                                 /*<  model id ( read bytes 136-143 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtFriendlyNameLength)]
            public byte[] ModelName;                                            /*<  model name, NULL terminated and padded ( read bytes 144-271 ) */
            public SerialId SerId;			                                    /*<  device (serial) id ( read bytes 272-279 ) */
            public DanteVersion ModelVesion;                                    /*<  model version (read bytes 280-283 ) */
            public DanteVersion SwVesion;                                       /*<  software version (read bytes 284-287) */
            public DanteVersion FwVesion;                                       /*<  firmware version (read bytes 288-291) */
        	public DanteBulid SwBulid;		                                    /*<  Software build version ( read bytes 292-299 ) */
        	public DanteBulid FwBulid;		                                    /*<  Firmware build version ( read bytes 300-307 )  */
            public UInt32 Capabilities;                                         /*<  device capabilities ( read bytes 308-311 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtFriendlyNameLength)]
            public byte[] ModelVersionString;                                   /*<  an ASCII string to denote version, NULL terminated and padded with 0 ( read bytes 312-439 ) */
        }

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        public struct DanteBulid
        {
            public UInt32 BuildNumber; /*<  build number */
        }
        #endregion
        #region DTLIB_LocalMessages
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct Dantelocal
        {
            public byte RxchannelNum;                // 接收流
            public byte TxchannelNum;                // 发送通道
            public byte DevState;
	        public byte Reserve;
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtDeviceIdLength*4)]
            public byte[] Verison;                   // 设备版本编码
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtChannelsNum)]
            public DanteRxChannel[] Rxchannel;           // 64 个
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtChannelsNum)]
            public DanteTxChannel[] Txchannel;           // 64 个
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
            public byte[] DevName;				        // 设备名称
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DanteLocalAddr
        {
            public byte Index;              /*<  interface index ( read byte 0 ) */
            public byte Dynamic;		    /*<  set to FALSE for manual assignment ( read byte 1 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=6)]
            public byte[] DevMac;			/*<  MAC address ( read bytes 2-7 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
            public byte[] DevIp;			/*<  IPv4 address ( read bytes 8-11 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
            public byte[] DevMask;			/*<  subnet mask ( read bytes 12-15 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
            public byte[] DevDns;			/*<  DNS server IPv4 address ( read bytes 16-19 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
            public byte[] DevGw;			/*<  default gateway (set to 0 to negate) ( read bytes 20-23 ) */
            public byte IsUp;                 /*<  set to TRUE for interface connected (read-only) ( read byte 24 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=3)]
            public byte[] Reserve;	        /*<  align to dword boundary (ignore) ( read bytes 25-27 ) */
            public UInt32 LinkSpeed;        /*<  negotiated link speed in megabits ( read bytes 28-31 ) */
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DantelocalNet
        {
            public UInt32 Mode;         /*<  TRUE or FALSE ( read bytes 0-3 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtSlotsNum/4)]
            public DanteLocalAddr[] Addrs;	/*<  interface addresses ( read bytes 4-67 ) */
            public UInt32 ModeIsRbtConf; /*<  indicating the mode will require a reboot to take effect */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtSlotsNum/4)]
            public UInt32[] AddrIsRbtConf;/*<  indicating the address will require a reboot to make effect */
            public UInt32 RebootMode;             /*<  set if the interface will require a reboot before the data will take effect */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtSlotsNum/4)]
            public DanteLocalAddr[] RebootAddrs;       /*<  addresses that take effect after re-boot */
        }
        #endregion
        #region DTLIB_RxMessages
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DanteRxChannel                            // 设备接收通道
        {
            public byte Id;				/*<  index from 1, 0 used for errors ( read byte 0 ) */
            public byte Muted;				/*<  mute state TRUE if muted ( read byte 1 ) */
            public byte Status;                                 /*<  status code, indicates if channel is connected ( read byte 2 ) */
            public byte FlowId;                               /*<  index of flow assigned, index from 1, 0 used for errors ( read byte 3 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen/8)]
            public byte[] Reserve;
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
            public byte[] ChannelName;			                // 通道名称
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
            public byte[] SubDevice;			                // 子设备
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
            public byte[] SubChannel;			                // 子频道
        }

        public struct DanteRxLatency
        {
            public  UInt32 Latency; /*<  latency in usecs ( read bytes 0-3 ) */
        }
        #endregion
        #region DTLIB_TxMessages
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DanteTxChannel                        // // 设备发送通道
        {
            public byte Id;				    /*<  index from 1 ( read byte 0 ) */
            public byte Enabled;			/*<  enabled state TRUE if enabled ( read byte 1 ) */
            public byte Muted;			    /*<  mute state TRUE if muted ( read byte 2 ) */
            public byte Nlables;			/*<  number of channel labels ( read byte 3 ) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
            public byte[] ChannelName;          		/*<  channel name NULL terminated if less than DTLIB_NAME_SIZE ( read bytes 4-35 ) */
        }
        #endregion
        #region DTLIB_MessageBuilder
        // 音频接口
        public struct DanteEnc
        {
            public Int32 Enc;    /*<  audio encoding in bits */
        }
        public enum EEnc
        {
            EncPcm16        = 16,
            EncPcm24        = 24,
            EncPcm32        = 32,
            EncRaw32        = 4864
        }

        // 时钟
        public struct DanteSrate
        {
            public Int32 Rate;    /*<  sample rate */
        }

        // 接口变更
        public struct DanteIfstats
        {
            public UInt32 InterfNum;            /* Number of network interfaces in the message */
            public UInt32 Capabilities;         /* Device capability flags (CAP_AVIO, etc.) */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtSlotsNum/4)]
            public DanteInterf[] Interf;
        }
        public struct DanteInterf
        {
            public UInt32 PortNum;      /* Number of ports on this interface */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtSlotsNum/4)]
            public DantePort[] Port;      /* Array of port info structures containing utilization stats */
        }
        public struct DantePort
        {
            public UInt16 PortType;     /* Port type - PORT_CONTROL, PORT_DANTE, etc. */
            public UInt16 Flags;        /* Port flags - PORT_UP, etc. */
            public  UInt32 TxUtil;       /* Transmit utilization */
            public  UInt32 RxUtil;       /* Receive utilization */
            public  UInt32 TxErrors;     /* Transmit errors */
            public  UInt32 RxErrors;     /* Receive errors */
            public  UInt32 LinkSpeed;    /* Negotiated link speed (1 = 1G, 2 = 100M) */
        }
        #endregion
        #region DTLIB_Channel
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DanteOtherTxChannel
        {
            public byte id;     /* Index from 1. */
            public byte enabled;  /* Non-zero if enabled. */
            public byte muted; /* Non-zero if muted. */
            public byte nlables;    /* Number of channel labels. */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtOthersNameLen)]
            public byte[] ChannelName;     /*  Channel name NULL terminated if under DTLIB_NAME_SIZE long. */
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        public struct DanteDevice
        {
             public byte Nchannels; /* Number of transmit channels. */
             [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtNameLen)]
              public byte[] DevName;            /* Name of other device. */
             [MarshalAs(UnmanagedType.ByValArray,SizeConst=DtChannelsNum)]
             public DanteOtherTxChannel[] TxChannel;   /* Transmit channels of other device. */
        }
        #endregion
    }
}
