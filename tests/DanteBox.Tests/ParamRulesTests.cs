/*
 * Checks NotifyValue's range clamping and change notification, and that Clone and SetParamValue
 * copy values instead of sharing objects.
 */
using System.Collections.Generic;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;
using Xunit;

namespace DanteBox.Tests
{
    /// <summary>
    /// The rules that every page and the device link rest on: values stay in range, notify only on
    /// change, and copies share nothing with their source.
    /// </summary>
    public class ParamRulesTests
    {
        [Fact]
        public void NotifyValueKeepsItsRangeAndNotifiesOnlyOnChange()
        {
            var gain = new NotifyValue<int>(-7200, 1200, 0);
            var changes = new List<int>();
            gain.PropertyChanged += (s, e) => changes.Add(gain.Value);

            // 5000 clamps to 1200 and notifies, and setting 1200 again does not notify. -9000
            // clamps to -7200 and notifies. The string "300" is converted through INotifyValue,
            // and 300L then equals the value, so the list ends at 300.
            gain.Value = 5000;
            gain.Value = 1200;
            gain.Value = -9000;
            ((INotifyValue)gain).Value = "300";
            ((INotifyValue)gain).Value = 300L;

            Assert.Equal(new[] { 1200, -7200, 300 }, changes);
            // A NotifyValue built with only a default has no range, so -9000 is kept.
            var plain = new NotifyValue<int>(0);
            plain.Value = -9000;
            Assert.Equal(-9000, plain.Value);
        }

        [Fact]
        public void CloneAndSetParamValueCopyValuesWithoutSharingThem()
        {
            var source = new Equalizer_P();
            source.EQFilter[1].Gain.Value = 600;
            source.ByPassAll.Value = true;

            var copy = (Equalizer_P)source.Clone();
            Assert.Equal(600, copy.EQFilter[1].Gain.Value);
            Assert.True(copy.ByPassAll.Value);
            Assert.NotSame(source.EQFilter[1].Gain, copy.EQFilter[1].Gain);
            // The copy's own range caps 9999 at 1500, while the source stays at 600.
            copy.EQFilter[1].Gain.Value = 9999;
            Assert.Equal(600, source.EQFilter[1].Gain.Value);
            Assert.Equal(1500, copy.EQFilter[1].Gain.Value);

            var mixer = new Mixer(34, 4);
            mixer.MixMatrix[20, 3].Value = true;
            mixer.InputGain[5, 1].Value = -300;
            var target = new Mixer(34, 4);
            var cell = target.MixMatrix[20, 3];
            // SetParamValue writes into the target's existing cells instead of replacing them, so
            // later changes to the source do not reach the target.
            target.SetParamValue(mixer);
            Assert.Same(cell, target.MixMatrix[20, 3]);
            Assert.True(cell.Value);
            Assert.Equal(-300, target.InputGain[5, 1].Value);
            mixer.MixMatrix[20, 3].Value = false;
            Assert.True(cell.Value);
        }
    }
}
