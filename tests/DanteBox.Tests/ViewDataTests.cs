/*
 * Checks that the view data returned by ViewDataService is bound to the parameters of the default
 * topology in DevManager.CurrentVertex.DspParamDic. It covers channel strips, processing pages,
 * mixer pages, reset to a backup, reloading defaults in place, CurrentIoView, and clones. Each
 * test starts from ParamResetService.Init and a freshly loaded default topology. The tests run in
 * the DevManager collection with DeviceLinkTests because both use that static state. AssertBound
 * checks a binding in both directions by setting one end and reading the other.
 */
using System;
using System.Collections.Generic;
using Tiger.app.Service;
using Tiger.app.View.SimpleView;
using Tiger.bas.DspParams;
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Xunit;

namespace DanteBox.Tests
{
    /// <summary>
    /// The view data that the pages request, over the topology as the main window loads it.
    /// </summary>
    [Collection("DevManager")]
    public class ViewDataTests
    {
        /// <summary>
        /// Runs before every test, so values changed by an earlier test are set back to their
        /// defaults.
        /// </summary>
        public ViewDataTests()
        {
            ParamResetService.Init();
            DevManager.CurrentVertex.LoadDefaultTopo();
        }

        private static Dictionary<string, List<BaseParam>> Dic => DevManager.CurrentVertex.DspParamDic;

        /// <summary>
        /// A missing key, an index out of range or a wrong type makes the test fail with an
        /// exception.
        /// </summary>
        private static T Param<T>(string key, int index) where T : BaseParam => (T)Dic[key][index];

        /// <summary>
        /// A value set through the view is the parameter's, and a value set on the parameter shows in the view.
        /// </summary>
        private static void AssertBound<T>(NotifyValue<T> view, NotifyValue<T> param, T first, T second)
        {
            view.Value = first;
            Assert.Equal(first, param.Value);
            // Setting the parameter after the view shows the binding is two-way, not a copy taken
            // once.
            param.Value = second;
            Assert.Equal(second, view.Value);
        }

        [Fact]
        public void ChannelStripsAreBoundToTheirInputsAndOutputs()
        {
            // Eight input and eight output strips are checked, and the gain -100 * i gives each
            // channel a different value.
            for (var i = 0; i < 8; i++)
            {
                var input = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), i);
                AssertBound(input.ChanGain, Param<Inputter>("InputSource", i).ChanGain, -100 * i, 300);
                AssertBound(input.Mute, Param<Inputter>("InputSource", i).Mute, true, false);
                AssertBound(input.Sensitivity, Param<Inputter>("InputSource", i).Sensitivity, -6, 6);
                AssertBound(input.Phant, Param<Inputter>("InputSource", i).Phant, true, false);

                var output = (OutputViewData)ViewDataService.GetViewData(typeof(OutputViewData), i);
                AssertBound(output.ChanGain, Param<Outputter>("Output", i).ChanGain, -100 * i, 300);
                AssertBound(output.Mute, Param<Outputter>("Output", i).Mute, true, false);
                AssertBound(output.Invert_disable, Param<Outputter>("Output", i).Invert, true, false);
            }
        }

        [Fact]
        public void ProcessingPagesAreBoundToChannelZero()
        {
            var eq = (EqViewData)ViewDataService.GetViewData(typeof(EqViewData), 0, EViewType.In, 0);
            // Assert.Same shows that the page holds the topology's own parameter object, not a
            // copy.
            Assert.Same(Dic["INPEQ5"][0], eq.EqParam);
            var compress = (CompressViewData)ViewDataService.GetViewData(typeof(CompressViewData), 0, EViewType.In, 0);
            Assert.Same(Dic["Compress"][0], compress.ComParam);

            // The GEQ and limiter pages show output 4 as their first channel, as the output page does.
            var geq = (GeqViewData)ViewDataService.GetViewData(typeof(GeqViewData), 0, EViewType.Out, 0);
            Assert.Same(Dic["OUTPEQ31"][4], geq.GEqParam);
            // Checks the last of the 31 bands, index 30, against GEQGain[30].
            Assert.Equal(31, geq.GeqFilter.Count);
            AssertBound(geq.GeqFilter[30].Gain, Param<Equalizer_G>("OUTPEQ31", 4).GEQGain[30], 600, -300);
            var limiter = (LimiterViewData)ViewDataService.GetViewData(typeof(LimiterViewData), 0, EViewType.Out, 0);
            Assert.Same(Dic["Limiter"][4], limiter.LimParam);
        }

        [Fact]
        public void MixerAndFeedbackPagesAreBoundToTheMixers()
        {
            var allMixer = Param<Mixer>("AllMixer", 0);
            var afcMixer = Param<Mixer>("INAFCMixer", 0);

            var mixer = (AllMixerViewData)ViewDataService.GetViewData(typeof(AllMixerViewData));
            // Output row 0 of the page is output 4 of the matrix.
            AssertBound(mixer.MixerValues[0][2], allMixer.MixMatrix[2, 4], true, false);
            // Gain[5][3] is InputGain[3, 1] and Gain[1][20] is InputGain[21, 5], so the page's
            // indices are not the matrix's.
            AssertBound(mixer.Gain[5][3], allMixer.InputGain[3, 1], (short)-600, (short)0);
            // Page index 2 maps to matrix index 2, but page index 22 maps to 25.
            AssertBound(mixer.MixerValues[0][22], allMixer.MixMatrix[25, 4], true, false);
            AssertBound(mixer.Gain[1][20], allMixer.InputGain[21, 5], (short)-600, (short)0);

            var afc = (InAfcMixerViewData)ViewDataService.GetViewData(typeof(InAfcMixerViewData));
            // The feedback pages share INAFCMixer, and each page uses one column: AFC 0, ANS 1,
            // AEC local 2 and AEC remote 3.
            AssertBound(afc.MixerValues[3], afcMixer.MixMatrix[3, 0], true, false);
            // The Dante values of the AFC page start at matrix index 18.
            AssertBound(afc.DanteMixerValues[0], afcMixer.MixMatrix[18, 0], true, false);

            var ans = (InAnsMixerViewData)ViewDataService.GetViewData(typeof(InAnsMixerViewData));
            AssertBound(ans.MixerValues[3], afcMixer.MixMatrix[3, 1], true, false);
            AssertBound(ans.AnsLevel, Param<ANS>("InANS", 0).ANSLevel, (short)30, (short)6);

            var aec = (AecViewData)ViewDataService.GetViewData(typeof(AecViewData));
            AssertBound(aec.LocalMixerValues[3], afcMixer.MixMatrix[3, 2], true, false);
            AssertBound(aec.RemoteMixerValues[3], afcMixer.MixMatrix[3, 3], true, false);
            AssertBound(aec.AecLevel, Param<AEC>("AEC", 0).AECLevel, (short)500, (short)160);
            AssertBound(aec.AecNsLevel, Param<AEC>("AEC", 0).AECNsLevel, (short)30, (short)0);
        }

        [Fact]
        public void ResetBringsAPageBackToItsBackup()
        {
            var eq = (EqViewData)ViewDataService.GetViewData(typeof(EqViewData), 0, EViewType.In, 0);
            var compress = (CompressViewData)ViewDataService.GetViewData(typeof(CompressViewData), 0, EViewType.In, 0);
            var limiter = (LimiterViewData)ViewDataService.GetViewData(typeof(LimiterViewData), 0, EViewType.Out, 0);
            var otherLimiter = Param<Limiter>("Limiter", 0);
            // Limiter 4 and limiter 0 get different values before the backup, so the reset can
            // only pass by restoring limiter 4's value.
            limiter.LimParam.LDecay.Value = 300;
            otherLimiter.LDecay.Value = 700;
            // Takes the backup that Reset later restores; the values set after this call are the
            // ones Reset must undo.
            ParamResetService.UpdateBackupParamDic();
            var freq = eq.EqParam.EQFilter[2].Freq.Value;
            var threshold = compress.ComParam.CThresHold.Value;

            eq.EqParam.EQFilter[2].Freq.Value = 5000;
            compress.ComParam.CThresHold.Value = -100;
            limiter.LimParam.LDecay.Value = 900;
            eq.Reset(EViewType.In);
            compress.Reset(EViewType.In);
            limiter.Reset(EViewType.Out);

            Assert.Equal(freq, eq.EqParam.EQFilter[2].Freq.Value);
            Assert.Equal(threshold, compress.ComParam.CThresHold.Value);
            // Page channel 0 shows limiter 4 and comes back to limiter 4's backup.
            Assert.Same(Dic["Limiter"][4], limiter.LimParam);
            Assert.Equal(300, limiter.LimParam.LDecay.Value);
            // Resetting this page does not touch limiter 0.
            Assert.Equal(700, otherLimiter.LDecay.Value);
        }

        [Fact]
        public void LoadDefaultTopoSetsDefaultsInPlace()
        {
            var compress = Param<Compress>("Compress", 3);
            var defaultRatio = compress.CRatio.Value;
            var input = (InputViewData)ViewDataService.GetViewData(typeof(InputViewData), 3);
            compress.CRatio.Value = defaultRatio + 100;
            input.Mute.Value = true;
            var notified = false;
            // The handler is attached to the existing object, so the event firing during the
            // reload shows the value is set in place with change notification.
            compress.CRatio.PropertyChanged += (s, e) => notified = true;

            DevManager.CurrentVertex.LoadDefaultTopo();

            // The reload keeps the same parameter object, and the view bound to input 3 follows
            // its mute back to false.
            Assert.Same(compress, Dic["Compress"][3]);
            Assert.Equal(defaultRatio, compress.CRatio.Value);
            Assert.True(notified);
            Assert.False(input.Mute.Value);
        }

        [Fact]
        public void CurrentIoViewRaisesChannelChangesAndKeepsOneCurrentView()
        {
            var raised = 0;
            EventHandler count = (s, e) => raised++;
            CurrentIoView.InOrOutChannelChange += count;
            // Each of the two assignments raises InOrOutChannelChange once.
            CurrentIoView.CurrentInNumber = 2;
            CurrentIoView.CurrentOutNumber = 5;
            CurrentIoView.InOrOutChannelChange -= count;
            Assert.Equal(2, raised);
            Assert.Equal(2, CurrentIoView.CurrentInNumber);
            Assert.Equal(5, CurrentIoView.CurrentOutNumber);

            var first = new View();
            var second = new View();
            // Binding puts both views in the group "tests". In that group, making one view current
            // clears the others, and that view becomes CurrentView["tests"].
            CurrentIoView.Binding("tests", first, second);
            first.IsCurrent = true;
            second.IsCurrent = true;
            Assert.False(first.IsCurrent);
            Assert.Same(second, CurrentIoView.CurrentView["tests"]);

            // An unbound view leaves the group and is no longer reset by it.
            CurrentIoView.UnBinding("tests", first);
            // After unbinding, first is no longer cleared when second becomes current.
            first.IsCurrent = true;
            second.IsCurrent = true;
            Assert.True(first.IsCurrent);
        }

        [Fact]
        public void ClonesAreIndependentCopiesOfTheirOwnType()
        {
            // Channel views without a meter value keep their channel (and the output its sensitivity).
            var output = new OutputViewData { ChanNumber = 3 };
            output.Sensitivity.Value = 6;
            var outputClone = (OutputViewData)output.Clone();
            Assert.Equal(new[] { 3, 6 }, new[] { outputClone.ChanNumber, outputClone.Sensitivity.Value });
            var outputL = new OutputViewLData { ChanNumber = 3 };
            outputL.Sensitivity.Value = 6;
            var outputLClone = (OutputViewLData)outputL.Clone();
            Assert.Equal(new[] { 3, 6 }, new[] { outputLClone.ChanNumber, outputLClone.Sensitivity.Value });
            Assert.Equal(3, ((InputViewData)new InputViewData { ChanNumber = 3 }.Clone()).ChanNumber);
            Assert.Equal(3, ((DanteInViewData)new DanteInViewData { ChanNumber = 3 }.Clone()).ChanNumber);
            Assert.Equal(3, ((InputViewLData)new InputViewLData { ChanNumber = 3 }.Clone()).ChanNumber);

            var tel = new TelQicViewData { ChanNumber = 2 };
            tel.InChanName.Value = "tel";
            tel.InChanGain.Value = -300;
            tel.OutMute.Value = true;
            var telClone = (TelQicViewData)tel.Clone();
            Assert.Equal(new object[] { 2, "tel", -300, true },
                new object[] { telClone.ChanNumber, telClone.InChanName.Value, telClone.InChanGain.Value, telClone.OutMute.Value });
            // The clone has its own gain object instead of sharing the source's.
            Assert.NotSame(tel.InChanGain, telClone.InChanGain);

            var anc = (AncViewData)ViewDataService.GetViewData(typeof(AncViewData));
            anc.OutputMixerValues[2].Value = true;
            var ancClone = (AncViewData)anc.Clone();
            // Mixer values set on the page survive the clone, in separate objects.
            Assert.True(ancClone.OutputMixerValues[2].Value);
            Assert.NotSame(anc.OutputMixerValues[2], ancClone.OutputMixerValues[2]);
            var ducker = (DuckerViewData)ViewDataService.GetViewData(typeof(DuckerViewData));
            // The ducker clone gets its own array of mixer values.
            Assert.NotSame(ducker.OutputMixerValues, ((DuckerViewData)ducker.Clone()).OutputMixerValues);

            // Assert.IsType checks the exact type, so a clone that came back as a base type would
            // fail.
            Assert.IsType<MatrixMixerViewData>(new MatrixMixerViewData().Clone());
            Assert.IsType<UsbRecViewData>(new UsbRecViewData().Clone());
        }

        /// <summary>
        /// A minimal ICurrentView for the grouping test. IsCurrent raises CurrentChanged on every
        /// set, even when the value does not change.
        /// </summary>
        private class View : ICurrentView
        {
            private bool _isCurrent;

            public bool CanCurrent { get; set; }
            public bool IsShowCurrent { get; set; }
            public event EventHandler CurrentChanged;

            public bool IsCurrent
            {
                get => _isCurrent;
                set
                {
                    _isCurrent = value;
                    CurrentChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
