/*
 * Holds one channel's fields and formats them for display, with different text for Tx and Rx.
 */
using System;

namespace DanteDll
{
    public class Channel
    {
        public bool isRx;
        public int id;
        public string name;
        public string label;
        public bool mute;
        public bool enable;
        public int refLevel;
        public override string ToString()
        {
            // The Rx text shows name as "comment" and leaves out label, enable and refLevel.
            if (isRx == false) return String.Format("Tx id={0} name={1} label={2} mute={3}, enable={4} refLevel={5}", id, name, label, mute, enable, refLevel);
            else return String.Format("Rx id={0} comment={1} mute={2}", id, name, mute);
        }
    }
}
