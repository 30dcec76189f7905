using System.Windows;

namespace Tiger.Gui.Controls.Base
{
    /// <summary>
    /// One filter point of an equaliser diagram, with the two handles of its Q.
    /// </summary>
    public class BiquadParam
    {
        public double Freq;
        public double Gain;
        public double Q;
        public bool Bypass;
        public int Index;
        public bool CanChangeGain;

        /// <summary>
        /// Where the point was last drawn (empty until then).
        /// </summary>
        public Rect RectPoint = Rect.Empty;

        public QvParam[] QParam = { new QvParam(), new QvParam() };

        public class QvParam
        {
            public int Index;
            public bool IsShow;
            public Rect RectPt = Rect.Empty;
        }
    }
}
