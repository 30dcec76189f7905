namespace DanteBox.Model
{
    using System.ComponentModel;
    using System.Windows.Media;
    using Tiger.bas.Manager;

    /// <summary>
    /// What a device tile shows of one device; every change is notified to the tile's bindings.
    /// </summary>
    public class DeviceInfos : INotifyPropertyChanged
    {
        private string _deviceName;
        private string _ipString;
        private LogicDevice _logicDeviceInfo;
        private ConnectStatus _devConnectStatus;
        private Brush _textBrush;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; OnPropertyChanged(nameof(DeviceName)); }
        }

        public string IpString
        {
            get { return _ipString; }
            set { _ipString = value; OnPropertyChanged(nameof(IpString)); }
        }

        public LogicDevice LogicDeviceInfo
        {
            get { return _logicDeviceInfo; }
            set { _logicDeviceInfo = value; OnPropertyChanged(nameof(LogicDeviceInfo)); }
        }

        public ConnectStatus DevConnectStatus
        {
            get { return _devConnectStatus; }
            set { _devConnectStatus = value; OnPropertyChanged(nameof(DevConnectStatus)); }
        }

        public Brush TextBrush
        {
            get { return _textBrush; }
            set { _textBrush = value; OnPropertyChanged(nameof(TextBrush)); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
