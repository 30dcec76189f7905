/*
 * Builds the view-model objects that the DSP windows display, reading from a dictionary of device
 * parameter lists keyed by module name. Some lists, such as "InputSource", "Output" and "Delay",
 * are indexed by channel; others, such as "AllMixer", hold one module at index 0. A static table
 * maps each view data type to a private builder delegate. The public GetViewData overloads find
 * the delegate by type and call it on DevManager.CurrentVertex.DspParamDic, and GetBackUpViewData
 * runs the same builders on ParamResetService.DspParamBackupDic. Most builders take single
 * parameters and mixer matrix cells and lay them out in arrays arranged for one window, so
 * changing an index here changes which cell a window shows.
 */
using System;
using System.Collections.Generic;
using Tiger.app.View.SimpleView;
using Tiger.bas.Configuration;
using Configuration = Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.Manager;
using Tiger.bas.NetData;

namespace Tiger.app.Service
{
    /// <summary>
    /// 用于构造显示数据的服务
    /// </summary>
    public class ViewDataService
    {
        /// <summary>
        /// Maps each view data type to its builder. A stored delegate has one of four shapes:
        /// (dictionary), (dictionary, channel), (dictionary, channel, EViewType) or (dictionary,
        /// input page, output page). A lookup only works through the GetViewData overload whose
        /// cast or type test matches that shape, so the registration below decides how each type
        /// must be requested.
        /// </summary>
        private static readonly Dictionary<Type, Delegate> ViewDataFuncDic;
        /// <summary>
        /// Fills the table once, before the class is first used; nothing else writes to it.
        /// Dictionary.Add throws on a duplicate key, so registering the same view data type twice
        /// would make the type initializer fail, and every later use of this class would throw
        /// TypeInitializationException.
        /// </summary>
        static ViewDataService()
        {
            ViewDataFuncDic = new Dictionary<Type, Delegate>();
            // InputViewData and OutputViewData take a channel number, so they are reached through
            // GetViewData(Type, int) or GetBackUpViewData<T>(int).
            ViewDataFuncDic.Add(typeof(InputViewData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetInputViewData));
            ViewDataFuncDic.Add(typeof(OutputViewData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetOutputViewData));
            // The per-channel processing windows take a channel plus an EViewType. They are
            // reached through the four-argument GetViewData overload or GetBackUpViewData<T>(int,
            // EViewType).
            ViewDataFuncDic.Add(typeof(InputSourceViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetInputSourceViewData));
            ViewDataFuncDic.Add(typeof(EqViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetEqViewData));
            ViewDataFuncDic.Add(typeof(ExpanderViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetExpanderViewData));
            ViewDataFuncDic.Add(typeof(CompressViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetCompressViewData));
            ViewDataFuncDic.Add(typeof(AgcViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetAgcViewData));
            ViewDataFuncDic.Add(typeof(XoverViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetXoverViewData));
            ViewDataFuncDic.Add(typeof(DelayViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetDelayViewData));
            ViewDataFuncDic.Add(typeof(LimiterViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetLimiterViewData));
            ViewDataFuncDic.Add(typeof(OutputSensitivityViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetOutputSensitivityViewData));
            ViewDataFuncDic.Add(typeof(GeqViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetGeqViewData));
            // These whole-device windows take only the dictionary, so they go through
            // GetViewData(Type) or GetBackUpViewData<T>().
            ViewDataFuncDic.Add(typeof(AncViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAncViewData));
            ViewDataFuncDic.Add(typeof(DuckerViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetDuckerViewData));
            ViewDataFuncDic.Add(typeof(AutoMixerViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAutoMixerViewData));
            ViewDataFuncDic.Add(typeof(AnsViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAnsViewData));
            ViewDataFuncDic.Add(typeof(InAfcMixerViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetInAfcMixerViewData));
            ViewDataFuncDic.Add(typeof(InAnsMixerViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetInAnsMixerViewData));
            ViewDataFuncDic.Add(typeof(AecViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAecViewData));
            ViewDataFuncDic.Add(typeof(AllMixerViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAllMixerViewData));

            ViewDataFuncDic.Add(typeof(DanteChnViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetDanteChnViewData));
            ViewDataFuncDic.Add(typeof(UsbViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetUsbViewData));
            ViewDataFuncDic.Add(typeof(PlayViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetPlayViewData));
            ViewDataFuncDic.Add(typeof(MeterViewData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetMeterViewData));
            ViewDataFuncDic.Add(typeof(UsbRecViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetUsbRecViewData));
            ViewDataFuncDic.Add(typeof(PlayListViewData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetPlayListViewData));

            // The Dante strip, TelQic and DCA builders take a channel index without an EViewType.
            ViewDataFuncDic.Add(typeof(DanteInViewData), new Func<Dictionary<string, List<BaseParam>>, int,  IViewData>(GetDanteInViewData));
            ViewDataFuncDic.Add(typeof(DanteOutViewData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetDanteOutViewData));
            ViewDataFuncDic.Add(typeof(TelQicViewData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetTelQicViewData));

            ViewDataFuncDic.Add(typeof(DcaViewData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetDcaViewData));

            // The L-suffixed types have their own builders alongside the ones above.
            // AllMixerViewLData is the only entry registered with two int arguments, so only
            // GetViewData(Type, int, int) can reach it.
            ViewDataFuncDic.Add(typeof(InputViewLData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetInputViewLData));
            ViewDataFuncDic.Add(typeof(OutputViewLData), new Func<Dictionary<string, List<BaseParam>>, int, IViewData>(GetOutputViewLData));
            ViewDataFuncDic.Add(typeof(InputSourceViewLData), new Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>(GetInputSourceViewLData));
            ViewDataFuncDic.Add(typeof(AutoMixerViewLData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAutoMixerViewLData));
            ViewDataFuncDic.Add(typeof(InAfcMixerViewLData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetInAfcMixerViewLData));
            ViewDataFuncDic.Add(typeof(InAnsMixerViewLData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetInAnsMixerViewLData));
            ViewDataFuncDic.Add(typeof(AecViewLData), new Func<Dictionary<string, List<BaseParam>>, IViewData>(GetAecViewLData));
            ViewDataFuncDic.Add(typeof(AllMixerViewLData), new Func<Dictionary<string, List<BaseParam>>, int, int, IViewData>(GetAllMixerViewLData));
            
        }

        /// <summary>
        /// Builds the input channel strip for chanNumber. Name, gain, sensitivity, mute, tip and
        /// phantom values come from the InputSource entry for any channel. The meter level is
        /// LevelValue[chanNumber] of the single InMeter module, so that array needs at least
        /// chanNumber + 1 entries.
        /// </summary>
        private static InputViewLData GetInputViewLData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var inputter = dspParamDic["InputSource"][chanNumber] as Inputter;
            var inMeter = dspParamDic["InMeter"][0] as Meter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;

            // For channels 16 and up, the bypass flags come from these freshly constructed
            // modules, not from the device. Only channels 0 to 15 replace them with the device's
            // GEN, Expander, INPEQ5, AGC and Compress entries.
            var gen = new GEN();
            var expender = new Expander();
            var inpeq = new Equalizer_P();
            var agc = new AGC();
            var com = new Compress();

            if (chanNumber < 16)
            {
                gen = dspParamDic["GEN"][chanNumber] as GEN;
                expender = dspParamDic["Expander"][chanNumber] as Expander;
                inpeq = dspParamDic["INPEQ5"][chanNumber] as Equalizer_P;
                agc = dspParamDic["AGC"][chanNumber] as AGC;
                com = dspParamDic["Compress"][chanNumber] as Compress;

            }

            var result = new InputViewLData
            {
                MeterValue = inMeter.LevelValue[chanNumber],
                ChanName = inputter.Alias,
                ChanGain = inputter.ChanGain,
                Sensitivity = inputter.Sensitivity,
                IsPreMeter = inputter.IsPre,
                ChanNumber = chanNumber,
                Mute = inputter.Mute,
                ShowTip = inputter.ShowTip,
                ExpanderBypass = expender.Bypass,
                EqualizerBypass = inpeq.ByPassAll,
                AgcBypass = agc.Bypass,
                CommpressBypass = com.Bypass,
                Phant = inputter.Phant,
            };
            // Mix gets 64 slots and none of them is filled here, so every entry is null when the
            // object is returned.
            result.Mix = new NotifyValue<bool>[64];
            return result;
        }

        /// <summary>
        /// Output counterpart of GetInputViewLData. Output and OutMeter3 supply name, gain, meter,
        /// mute, tip and invert for any chanNumber. Delay, OUTPEQ31, XOVER and Limiter are read
        /// from the device only for channels below 16.
        /// </summary>
        private static OutputViewLData GetOutputViewLData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var outputter = dspParamDic["Output"][chanNumber] as Outputter;
            var outMeter3 = dspParamDic["OutMeter3"][0] as Meter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;

            // For channels 16 and up, the four bypass flags come from these freshly constructed
            // modules.
            var delay = new Delay();
            var outpeq31 = new Equalizer_G();
            var xover = new XOVER();
            var lim = new Limiter();

            if (chanNumber < 16)
            {
                delay = dspParamDic["Delay"][chanNumber] as Delay;
                outpeq31 = dspParamDic["OUTPEQ31"][chanNumber] as Equalizer_G;
                xover = dspParamDic["XOVER"][chanNumber] as XOVER;
                lim = dspParamDic["Limiter"][chanNumber] as Limiter;

            }

            // Invert_disable takes the outputter's Invert value unchanged; ValidChanGain appears
            // here and not in the input strip.
            var result = new OutputViewLData
            {
                MeterValue = outMeter3.LevelValue[chanNumber],
                ChanName = outputter.Alias,
                ChanGain = outputter.ChanGain,
                Sensitivity = outputter.Sensitivity,
                IsPreMeter = outputter.IsPre,
                ChanNumber = chanNumber,
                ValidChanGain = outputter.ValidChanGain,
                Mute = outputter.Mute,
                ShowTip = outputter.ShowTip,

                Delay_bypass = delay.ByPass,
                Equalizer_bypass = outpeq31.ByPassAll,
                Xover_bypass = xover.ByPass,
                Invert_disable = outputter.Invert,
                Limit_bypass = lim.Bypass,
            };
            // As in the input strip, Mix is 64 null slots.
            result.Mix = new NotifyValue<bool>[64];
            return result;
        }

        /// <summary>
        /// Builds one 16 by 16 page of the AllMixer routing grid. outIndex selects output columns
        /// 16*outIndex to 16*outIndex + 15, inIndex selects a block of input channels, and each
        /// cell lands at position ch % 16. Every output row also carries matrix rows 16 to 20 in
        /// slots 16 to 20. The ExtMixer block adds INAFCMixer columns 0 to 2 and the automixer's
        /// per-channel flags, and this part does not depend on the page.
        /// </summary>
        private static AllMixerViewLData GetAllMixerViewLData(Dictionary<string, List<BaseParam>> dspParamDic,int inIndex, int outIndex)
        {
            Console.WriteLine("inIndex======="+inIndex);
            Console.WriteLine("outIndex======="+outIndex);

            var mixerValueData=new AllMixerViewLData();
            var allMixer = (Mixer)dspParamDic["AllMixer"][0];   //AllMixer
            var dantInMixer = (Mixer)dspParamDic["INAFCMixer"][0];  //Dantein混音
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0]; //Auto混音开关

            //Extin 开关集
            mixerValueData.ExtBypass[0] = new NotifyValue<bool>(false);
            // ExtBypass is written by index without being allocated here, so the AllMixerViewLData
            // object must already hold an array of at least four slots. Slots 0 to 2 get new false
            // values; slot 3 gets the automixer's ByPass.
            mixerValueData.ExtBypass[1] = new NotifyValue<bool>(false);
            mixerValueData.ExtBypass[2] = new NotifyValue<bool>(false);
            mixerValueData.ExtBypass[3] = autoMixer.ByPass;

            // Both outer arrays hold 16 output rows. Each row is allocated inside the loop with 21
            // slots: 16 for the paged inputs plus 5 for matrix rows 16 to 20.
            mixerValueData.MixerValues = new NotifyValue<bool>[16][];              //allmixer 矩阵开关
            mixerValueData.Gain = new NotifyValue<short>[16][];                    //allmixer 矩阵增益

            // ExtMixer rows 0 to 2 have 18 slots (16 channels plus INAFCMixer rows 16 and 17); row
            // 3 holds 16 automix flags.
            mixerValueData.ExtMixer = new NotifyValue<bool>[4][];                  //ExtInMixer 矩阵开关
            mixerValueData.ExtMixer[0] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[1] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[2] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[3] = new NotifyValue<bool>[16];

            //输入、出口通道名称
            mixerValueData.InputChanName = new NotifyValue<string>[16];
            mixerValueData.OutputChanName = new NotifyValue<string>[16];

            // Example: outIndex 1 walks ch_out 16 to 31, reads matrix columns 16 to 31 and stores
            // them in rows 0 to 15. OutputChanName uses the same index, so the Output list must
            // hold at least 16*(outIndex+1) entries.
            for (int ch_out = 16*outIndex; ch_out < 16*(outIndex+1); ch_out++)
            {
                //输出通道名称
                mixerValueData.OutputChanName[ch_out % 16] = (dspParamDic["Output"][ch_out] as Outputter).Alias;

                //混音mat
                mixerValueData.MixerValues[ch_out % 16] = new NotifyValue<bool>[21];
                //数字增益矩阵
                mixerValueData.Gain[ch_out % 16] = new NotifyValue<short>[21];
                // InputChanName is rewritten with the same values on every outer pass. The
                // InputSource list must hold at least 16*(inIndex+1) entries.
                for (int ch_in = 16*inIndex; ch_in < 16*(inIndex+1); ch_in++)
                {
                    //输入通道名称
                    mixerValueData.InputChanName[ch_in % 16] = (dspParamDic["InputSource"][ch_in] as Inputter).Alias;
                    // Input channels 0 to 15 map straight to matrix rows 0 to 15. Higher channels
                    // are shifted by 5 to step past rows 16 to 20, which are filled separately
                    // below. Example: ch_in 16 reads row 21 into slot 0, and ch_in 31 reads row 36
                    // into slot 15.
                    if (ch_in<16)
                    {
                        mixerValueData.MixerValues[ch_out % 16][ch_in % 16] = allMixer.MixMatrix[ch_in, ch_out];
                        mixerValueData.Gain[ch_out % 16][ch_in % 16] = allMixer.InputGain[ch_in, ch_out];
                    }
                    else
                    {
                        mixerValueData.MixerValues[ch_out % 16][ch_in % 16] = allMixer.MixMatrix[(ch_in+5), ch_out];
                        mixerValueData.Gain[ch_out % 16][ch_in % 16] = allMixer.InputGain[(ch_in+5), ch_out];
                    }
                    

                }

                // Rows 16 to 20 are copied into slots 16 to 20 for every page, whatever inIndex
                // is, so they appear on each input page.
                for (int ch_in = 16; ch_in < 21; ch_in++)
                {
                    mixerValueData.MixerValues[ch_out % 16][ch_in] = allMixer.MixMatrix[ch_in , ch_out];
                    mixerValueData.Gain[ch_out % 16][ch_in ] = allMixer.InputGain[ch_in , ch_out];
                }

            }

            //ExtMixer
            for (int ch_out = 0; ch_out < 16; ch_out++)
            {
                //外部混音 
                //ExtMixer
                mixerValueData.ExtMixer[0][ch_out] = dantInMixer.MixMatrix[ch_out, 0];
                // Column k of INAFCMixer goes to ExtMixer row k, for k = 0, 1 and 2. Each row is
                // indexed by input channel 0 to 15.
                mixerValueData.ExtMixer[1][ch_out] = dantInMixer.MixMatrix[ch_out, 1];
                mixerValueData.ExtMixer[2][ch_out] = dantInMixer.MixMatrix[ch_out, 2];

                //自动混音开关集
                mixerValueData.ExtMixer[3][ch_out] = autoMixer.ChanList[ch_out].AutoMix;
            }

            // INAFCMixer rows 16 and 17 fill the last two slots of ExtMixer rows 0 to 2, which is
            // why those rows are 18 long.
            mixerValueData.ExtMixer[0][16] = dantInMixer.MixMatrix[16, 0];
            mixerValueData.ExtMixer[1][16] = dantInMixer.MixMatrix[16, 1];
            mixerValueData.ExtMixer[2][16] = dantInMixer.MixMatrix[16, 2];

            mixerValueData.ExtMixer[0][17] = dantInMixer.MixMatrix[17, 0];
            mixerValueData.ExtMixer[1][17] = dantInMixer.MixMatrix[17, 1];
            mixerValueData.ExtMixer[2][17] = dantInMixer.MixMatrix[17, 2];

            //返回模型
            return mixerValueData;
        }

        /// <summary>
        /// Collects column 0 of INAFCMixer per input channel, together with the INDuckerMixer,
        /// automixer and InAGCRouter values this window also shows. Every loop runs to
        /// BasicConfig.MaxChannelCount, so InputSource, the rows of both mixers and the automixer's
        /// ChanList must all reach that count.
        /// </summary>
        private static InAfcMixerViewLData GetInAfcMixerViewLData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var mixer = (Mixer)dspParamDic["INAFCMixer"][0];    //Dantein混音
            var allMixer = (Mixer)dspParamDic["AllMixer"][0];   //AllMixer
            var viewData = new InAfcMixerViewLData();

            //输入通道名称
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //混音mat
            viewData.MixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.MixerValues[i] = mixer.MixMatrix[i, 0];
            }

            // Rows 16 and 17 of column 0 come after the channel rows and are exposed as the ducker
            // and SPL switches.
            viewData.DuckerMixerValues = mixer.MixMatrix[16, 0];
            viewData.SplMixerValues = mixer.MixMatrix[17, 0];

            var routerOuter = (Router)dspParamDic["InAGCRouter"][0];
            var inMixer = (Mixer)dspParamDic["INDuckerMixer"][0];
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            viewData.InAncMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InDuckerMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            // Router slots 48 and 65 are fixed indexes, so RouterOuterArray must have at least 66
            // entries.
            viewData.InDuckerrouter = routerOuter.RouterOuterArray[48];
            viewData.InAnCrouter = routerOuter.RouterOuterArray[65];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                // INDuckerMixer column 1 feeds InAncMixerValues and column 0 feeds
                // InDuckerMixerValues. The same mapping is repeated in every mixer builder below.
                viewData.InAncMixerValues[i] = inMixer.MixMatrix[i, 1];
                viewData.InDuckerMixerValues[i] = inMixer.MixMatrix[i, 0];
                viewData.InAutoMixerValues[i] = autoMixer.ChanList[i].AutoMix;
            }
            viewData.ByPass = autoMixer.ByPass;

            return viewData;
        }

        /// <summary>
        /// Same layout as GetInAfcMixerViewLData, but the per-channel switches and rows 16 and 17
        /// come from column 1 of INAFCMixer. The INDuckerMixer, automixer and router parts are
        /// identical.
        /// </summary>
        private static InAnsMixerViewLData GetInAnsMixerViewLData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var mixer = (Mixer)dspParamDic["INAFCMixer"][0];
            var viewData = new InAnsMixerViewLData();

            //输入通道名称
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //混音mat
            viewData.MixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.MixerValues[i] = mixer.MixMatrix[i, 1];
            }

            // Column 1 here takes the place of column 0 in the AFC version; the row numbers stay
            // the same.
            viewData.DuckerMixerValues = mixer.MixMatrix[16, 1];
            viewData.SplMixerValues = mixer.MixMatrix[17, 1];

            var routerOuter = (Router)dspParamDic["InAGCRouter"][0];
            var inMixer = (Mixer)dspParamDic["INDuckerMixer"][0];
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            viewData.InAncMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InDuckerMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InDuckerrouter = routerOuter.RouterOuterArray[48];
            viewData.InAnCrouter = routerOuter.RouterOuterArray[65];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InAncMixerValues[i] = inMixer.MixMatrix[i, 1];
                viewData.InDuckerMixerValues[i] = inMixer.MixMatrix[i, 0];
                viewData.InAutoMixerValues[i] = autoMixer.ChanList[i].AutoMix;
            }
            viewData.ByPass = autoMixer.ByPass;

            return viewData;
        }

        /// <summary>
        /// Builds the AEC window from INAFCMixer columns 2 and 3. The INDuckerMixer columns and the
        /// automixer flags serve as the three external switch rows.
        /// </summary>
        private static AecViewLData GetAecViewLData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var dantInMixer = (Mixer)dspParamDic["INAFCMixer"][0];
            var routerOuter = (Router)dspParamDic["InAGCRouter"][0];
            var inMixer = (Mixer)dspParamDic["INDuckerMixer"][0];
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            var viewData = new AecViewLData();

            //输入通道名称
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }



            //AEC_run_local_prompt1_16
            viewData.LocalMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount + 3];
            //AEC_run_editor1_16
            viewData.RemoteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            // Only the inner rows of ExtMixerValues are created here, so the outer array must
            // already exist on AecViewLData with at least three slots.
            viewData.ExtMixerValues[0] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.ExtMixerValues[1] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.ExtMixerValues[2] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            //Extin 开关集
            viewData.ExtBypass = new NotifyValue<bool>[3];
            viewData.ExtBypass[1] = new NotifyValue<bool>(false);
            viewData.ExtBypass[2] = new NotifyValue<bool>(false);
            // Slot 0 is the automixer's ByPass; slots 1 and 2 are false values created here.
            viewData.ExtBypass[0] = autoMixer.ByPass;

            //业务赋值
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.LocalMixerValues[i] = dantInMixer.MixMatrix[i, 2];                 //AEC_run_local_prompt   
            }
            // LocalMixerValues has MaxChannelCount + 3 slots. The channel slots come from column
            // 2, slot 16 from row 16 of column 2, and the last two slots from rows MaxChannelCount
            // and MaxChannelCount + 1 of column 3.
            viewData.LocalMixerValues[16] = dantInMixer.MixMatrix[16, 2];
            viewData.LocalMixerValues[Configuration.BasicConfig.MaxChannelCount + 1] = dantInMixer.MixMatrix[Configuration.BasicConfig.MaxChannelCount, 3];
            viewData.LocalMixerValues[Configuration.BasicConfig.MaxChannelCount + 2] = dantInMixer.MixMatrix[Configuration.BasicConfig.MaxChannelCount + 1, 3];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                // RemoteMixerValues takes column 3 for each channel.
                viewData.RemoteMixerValues[i] = dantInMixer.MixMatrix[i, 3];                //AEC_run_editor 
            }

            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                //外部混音 
                viewData.ExtMixerValues[2][i] = inMixer.MixMatrix[i, 1];
                // Row 2 of ExtMixerValues is INDuckerMixer column 1, row 1 is column 0 and row 0
                // holds the automix flags. The row order is therefore the reverse of the mixer
                // columns.
                viewData.ExtMixerValues[1][i] = inMixer.MixMatrix[i, 0];
                viewData.ExtMixerValues[0][i] = autoMixer.ChanList[i].AutoMix;
            }

            //返回模型
            return viewData;
        }

        /// <summary>
        /// Gives the automixer window the AutoMixer module itself and row 18 of AllMixer across 64
        /// output columns. It also supplies INAFCMixer row 16, columns 0 and 1, as the AFC and ANS
        /// switches, and the InDuckerRouter module.
        /// </summary>
        private static AutoMixerViewLData GetAutoMixerViewLData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            var dantInMixer = (Mixer)dspParamDic["INAFCMixer"][0];
            var allMixer = (Mixer)dspParamDic["AllMixer"][0];

            //automixer 矩阵
            var mixerValues = new NotifyValue<bool>[64];
            // The fixed bound of 64 needs AllMixer's matrix to have at least 64 output columns; a
            // smaller matrix throws IndexOutOfRangeException here.
            for (int i = 0; i < 64; i++)
            {
                mixerValues[i] = allMixer.MixMatrix[18, i];
            }

            var viewData = new AutoMixerViewLData
            {
                AutoMixerParam = autoMixer,
                MixerValues = mixerValues,
                AfcValue = dantInMixer.MixMatrix[16, 0],
                AnsValue = dantInMixer.MixMatrix[16, 1],
                AutoMixerDuckerRouter = (Router)dspParamDic["InDuckerRouter"][0]
            };

            //输入通道名称
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                // This is a hard cast, so a list entry that is not an Inputter throws
                // InvalidCastException. With the as-casts used elsewhere, such an entry becomes
                // null and fails on .Alias instead.
                viewData.InputChanName[i] = ((Inputter)dspParamDic["InputSource"][i]).Alias;
            }
            return viewData;
        }

        /// <summary>
        /// Channels above 15 get only the inputter's invert, phantom, mute, sensitivity, number and
        /// name. Channels 0 to 15 also get the GEN signal generator settings and two InRouter
        /// slots.
        /// </summary>
        private static InputSourceViewLData GetInputSourceViewLData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var inputter = (Inputter)dspParamDic["InputSource"][chanNumber];
            if (chanNumber > 15)
            {
                return new InputSourceViewLData
                {
                    Invert = inputter.Invert,
                    Phant = inputter.Phant,
                    Mute = inputter.Mute,
                    Sensitivity = inputter.Sensitivity,
                    ChanNumber = chanNumber,
                    ChannelName = inputter.Alias
                };
            }
            var gen = (GEN)dspParamDic["GEN"][chanNumber];
            var routerOuter = (Router)dspParamDic["InRouter"][0];
            // The meter reference is router slot chanNumber and the output reference is slot
            // chanNumber + MaxChannelCount. For example, if MaxChannelCount is 16, channel 3 reads
            // slots 3 and 19.
            NotifyValue<int> meterRefInRouter = routerOuter.RouterOuterArray[chanNumber];
            NotifyValue<int> outputRefInRouter = routerOuter.RouterOuterArray[chanNumber + Configuration.BasicConfig.MaxChannelCount];
            return new InputSourceViewLData
            {
                Invert = inputter.Invert,
                Phant = inputter.Phant,
                Mute = inputter.Mute,
                Sensitivity = inputter.Sensitivity,
                GLevel = gen.SignalGenAttr.Level,
                GFreq = gen.SignalGenAttr.Freq,
                GAvail = gen.Avail,
                GType = gen.SignalGenType,
                MeterRefInRouterValue = meterRefInRouter,
                OutputRefInRouterValue = outputRefInRouter,
                ChanNumber = chanNumber,
                ChannelName = inputter.Alias
            };
        }

        /// <summary>
        /// Unlike the L version, there is no channel guard. GEN, Expander, INPEQ5, OUTPEQ31, AGC
        /// and Compress are all indexed by chanNumber, so the channel must exist in every one of
        /// those lists or the lookup throws.
        /// </summary>
        private static InputViewData GetInputViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var inputter = dspParamDic["InputSource"][chanNumber] as Inputter;
            var inMeter = dspParamDic["InMeter"][0] as Meter;
            var gen = (GEN)dspParamDic["GEN"][chanNumber];
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var expender = dspParamDic["Expander"][chanNumber] as Expander;
            var inpeq = dspParamDic["INPEQ5"][chanNumber] as Equalizer_P;
            var outpeq31 = dspParamDic["OUTPEQ31"][chanNumber] as Equalizer_G;
            var agc = dspParamDic["AGC"][chanNumber] as AGC;
            var com = dspParamDic["Compress"][chanNumber] as Compress;

            // DisSensitivity is filled here but not in the L-suffixed input strip.
            var result = new InputViewData
            {
                MeterValue = inMeter.LevelValue[chanNumber],
                ChanName = inputter.Alias,
                ChanGain = inputter.ChanGain,
                Sensitivity = inputter.Sensitivity,
                DisSensitivity = inputter.DisSensitivity,
                IsPreMeter = inputter.IsPre,
                ChanNumber = chanNumber,
                Mute = inputter.Mute,
                ShowTip = inputter.ShowTip,
                ExpanderBypass = expender.Bypass,
                EqualizerBypass = inpeq.ByPassAll,
                AgcBypass = agc.Bypass,
                CommpressBypass = com.Bypass,
                Phant = inputter.Phant
            };
            // Mix is row chanNumber of AllMixer. Slots 0 to 22 get output columns 0 to 22, and
            // slot 23 stays null because the loop stops at Length - 1.
            result.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < result.Mix.Length - 1; i++)
            {
                result.Mix[i] = allMixer.MixMatrix[chanNumber, i];
            }
            return result;
        }

        /// <summary>
        /// Output counterpart of GetInputViewData. Delay, INPEQ5, OUTPEQ31, XOVER and Limiter are
        /// all indexed by chanNumber without a guard, so every list needs that entry.
        /// </summary>
        private static OutputViewData GetOutputViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var outputter = dspParamDic["Output"][chanNumber] as Outputter;
            var outMeter3 = dspParamDic["OutMeter3"][0] as Meter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var delay = dspParamDic["Delay"][chanNumber] as Delay;
            var inpeq = dspParamDic["INPEQ5"][chanNumber] as Equalizer_P;
            var outpeq31 = dspParamDic["OUTPEQ31"][chanNumber] as Equalizer_G;
            var xover = dspParamDic["XOVER"][chanNumber] as XOVER;
            var lim = dspParamDic["Limiter"][chanNumber] as Limiter;

            var result = new OutputViewData
            {
                MeterValue = outMeter3.LevelValue[chanNumber],
                ChanName = outputter.Alias,
                ChanGain = outputter.ChanGain,
                Sensitivity = outputter.Sensitivity,
                IsPreMeter = outputter.IsPre,
                ChanNumber = chanNumber,
                ValidChanGain = outputter.ValidChanGain,
                Mute = outputter.Mute,
                ShowTip = outputter.ShowTip,
                Delay_bypass = delay.ByPass,
                Equalizer_bypass = outpeq31.ByPassAll,
                Xover_bypass = xover.ByPass,
                Invert_disable = outputter.Invert,
                Limit_bypass = lim.Bypass
            };
            // Exactly 32 recording flags are copied, so both RecordEnabled arrays need at least 32
            // entries. The view's array is not allocated here and must come with the
            // OutputViewData object.
            for (int i = 0; i < 32; i++)
            {
                result.RecordEnabled[i] = outputter.RecordEnabled[i];
            }
            result.RecordValued = outputter.RecordValued;
            // Mix reads column chanNumber: it shows which of input rows 0 to 22 feed this output,
            // and slot 23 stays null.
            result.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < result.Mix.Length - 1; i++)
            {
                result.Mix[i] = allMixer.MixMatrix[i, chanNumber];
            }
            return result;
        }

        /// <summary>
        /// Builds the full mixer grid of 22 output rows by 26 input slots. Rows 0 to 15 are
        /// outputs, with the first eight reordered. Rows 16 and 17 read AllMixer columns 16 and 18,
        /// and rows 18 to 21 read columns 20 to 23. In every row, slots 0 to 19 are matrix rows 0
        /// to 19, slot 20 is row 21, slot 21 is row 23 and slots 22 to 25 are rows 25 to 28, so all
        /// 26 slots are filled.
        /// </summary>
        private static AllMixerViewData GetAllMixerViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            AllMixerViewData mixerValueData=new AllMixerViewData();

            var allMixer = (Mixer)dspParamDic["AllMixer"][0];   //AllMixer
            var dantInMixer = (Mixer)dspParamDic["INAFCMixer"][0];  //Dantein混音
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0]; //Auto混音开关

            //Extin 开关集
            mixerValueData.ExtBypass[0] = new NotifyValue<bool>(false);
            // As in the L version, ExtBypass must already hold four slots on the object: three new
            // false values, then the automixer's ByPass in slot 3.
            mixerValueData.ExtBypass[1] = new NotifyValue<bool>(false);
            mixerValueData.ExtBypass[2] = new NotifyValue<bool>(false);
            mixerValueData.ExtBypass[3] = autoMixer.ByPass;
            //allmixer 矩阵开关        
            mixerValueData.MixerValues = new NotifyValue<bool>[22][];
            //allmixer 矩阵增益
            mixerValueData.Gain = new NotifyValue<short>[22][];        

            //ExtInMixer 矩阵开关
            mixerValueData.ExtMixer = new NotifyValue<bool>[4][];                 
            mixerValueData.ExtMixer[0] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[1] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[2] = new NotifyValue<bool>[18];
            mixerValueData.ExtMixer[3] = new NotifyValue<bool>[16];

            //输入、出口通道名称
            mixerValueData.InputChanName = new NotifyValue<string>[20];
            mixerValueData.OutputChanName = new NotifyValue<string>[20];
            // Names 0 to MaxChannelCount - 1 come from the same index of InputSource and Output.
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                mixerValueData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
                mixerValueData.OutputChanName[i] = (dspParamDic["Output"][i] as Outputter).Alias;
            }
            // Names 16 to 19 come from entries 20 to 23 of InputSource and Output, so both lists
            // need at least 24 entries.
            for (int i = 16; i < 20; i++)
            {
                mixerValueData.InputChanName[i] = (dspParamDic["InputSource"][i + 4] as Inputter).Alias;
                mixerValueData.OutputChanName[i] = (dspParamDic["Output"][i + 4] as Outputter).Alias;
            }

            for (int outIndex = 0; outIndex < 16; outIndex++)
            {
                //混音mat
                mixerValueData.MixerValues[outIndex] = new NotifyValue<bool>[26];
                //数字增益矩阵
                mixerValueData.Gain[outIndex] = new NotifyValue<short>[26];
                // Swaps the first two groups of four outputs. View rows 0 to 3 read columns 4 to
                // 7, rows 4 to 7 read columns 0 to 3, and rows 8 and up are unchanged. Example:
                // outIndex 1 gives column 5, outIndex 6 gives 2 and outIndex 10 stays 10.
                // GetLimiterViewData and GetGeqViewData apply the same swap to their channel
                // index.
                var outputIndex = outIndex < 8 ? (outIndex < 4 ? outIndex + 4 : outIndex - 4) : outIndex;
                // Matrix rows 0 to 19 map one-to-one to slots 0 to 19 of the output row.
                for (int inIndex = 0; inIndex < 20; inIndex++)
                {
                    mixerValueData.MixerValues[outIndex][inIndex] = allMixer.MixMatrix[inIndex, outputIndex];
                    mixerValueData.Gain[outIndex][inIndex] = allMixer.InputGain[inIndex, outputIndex];
                }
                //混音输出（后4）
                for (int inIndex = 22; inIndex < 26; inIndex++)
                {
                    // Slots 22 to 25 are offset by 3 into the matrix: slot 22 reads row 25 and
                    // slot 25 reads row 28.
                    mixerValueData.MixerValues[outIndex][inIndex] = allMixer.MixMatrix[inIndex +3, outputIndex];
                    mixerValueData.Gain[outIndex][inIndex] = allMixer.InputGain[inIndex + 3, outputIndex];
                }

                // Slot 21 reads row 23 and slot 20 reads row 21, so matrix rows 20, 22 and 24 do
                // not appear in this grid.
                mixerValueData.MixerValues[outIndex][21] = allMixer.MixMatrix[23, outputIndex];
                mixerValueData.Gain[outIndex][21] = allMixer.InputGain[23, outputIndex];
                mixerValueData.MixerValues[outIndex][20] = allMixer.MixMatrix[21, outputIndex];
                mixerValueData.Gain[outIndex][20] = allMixer.InputGain[21, outputIndex];


                //外部混音 
                //ExtMixer
                mixerValueData.ExtMixer[0][outIndex] = dantInMixer.MixMatrix[outIndex, 0];
                // ExtMixer uses the unswapped outIndex as the INAFCMixer row; the 4/4 swap applies
                // only to AllMixer columns.
                mixerValueData.ExtMixer[1][outIndex] = dantInMixer.MixMatrix[outIndex, 1];
                mixerValueData.ExtMixer[2][outIndex] = dantInMixer.MixMatrix[outIndex, 2];

                //自动混音开关集
                mixerValueData.ExtMixer[3][outIndex] = autoMixer.ChanList[outIndex].AutoMix;
            }

            // View rows 16 and 17 are built outside the loop from AllMixer columns 16 (index) and
            // 18 (index1). They use the same slot layout as the output rows.
            mixerValueData.MixerValues[16] = new NotifyValue<bool>[26];
            mixerValueData.Gain[16] = new NotifyValue<short>[26];
            int index = 16;
            //混音mat
            mixerValueData.MixerValues[17] = new NotifyValue<bool>[26];
            //数字增益矩阵
            mixerValueData.Gain[17] = new NotifyValue<short>[26];
            int index1 = 18;
            for (int inIndex = 0; inIndex < 20; inIndex++)
            {
                mixerValueData.MixerValues[16][inIndex] = allMixer.MixMatrix[inIndex, index];
                mixerValueData.Gain[16][inIndex] = allMixer.InputGain[inIndex, index];

                mixerValueData.MixerValues[17][inIndex] = allMixer.MixMatrix[inIndex, index1];
                mixerValueData.Gain[17][inIndex] = allMixer.InputGain[inIndex, index1];
            }
            mixerValueData.MixerValues[16][21] = allMixer.MixMatrix[23, index];
            mixerValueData.Gain[16][21] = allMixer.InputGain[23, index];
            mixerValueData.MixerValues[17][21] = allMixer.MixMatrix[23, index1];
            mixerValueData.Gain[17][21] = allMixer.InputGain[23, index1];

            mixerValueData.MixerValues[17][20] = allMixer.MixMatrix[21, index1];
            mixerValueData.Gain[17][20] = allMixer.InputGain[21, index1];
            mixerValueData.MixerValues[16][20] = allMixer.MixMatrix[21, index];
            mixerValueData.Gain[16][20] = allMixer.InputGain[21, index];

            //混音输出（后4）
            for (int j = 22; j < 26; j++)
            {
                mixerValueData.MixerValues[16][j] = allMixer.MixMatrix[j+3, index];
                mixerValueData.Gain[16][j] = allMixer.InputGain[j+3, index];

                mixerValueData.MixerValues[17][j] = allMixer.MixMatrix[j+3, index1];
                mixerValueData.Gain[17][j] = allMixer.InputGain[j+3, index1];
            }

            // View rows 18 to 21 read AllMixer columns 20 to 23 (i + 2). Example: row 19 reads
            // column 21, and its slot 24 reads matrix row 27 of that column.
            for (int i = 18; i < 22; i++)
            {
                mixerValueData.MixerValues[i] = new NotifyValue<bool>[26];
                mixerValueData.Gain[i] = new NotifyValue<short>[26];
                for (int j = 0; j < 20; j++)
                {
                    mixerValueData.MixerValues[i][j] = allMixer.MixMatrix[j, i+2];
                    mixerValueData.Gain[i][j] = allMixer.InputGain[j, i+2];
                }

                for (int j = 22; j < 26; j++)
                {
                    mixerValueData.MixerValues[i][j] = allMixer.MixMatrix[j + 3, i+2];
                    mixerValueData.Gain[i][j] = allMixer.InputGain[j + 3, i+2];
                }

                mixerValueData.MixerValues[i][21] = allMixer.MixMatrix[23, i + 2];
                mixerValueData.Gain[i][21] = allMixer.InputGain[23, i + 2];
                mixerValueData.MixerValues[i][20] = allMixer.MixMatrix[21, i + 2];
                mixerValueData.Gain[i][20] = allMixer.InputGain[21, i + 2];
            }



            //ExtMixer
            mixerValueData.ExtMixer[0][16] = dantInMixer.MixMatrix[16, 0];
            // ExtMixer slots 16 and 17 take INAFCMixer rows 16 and 17, as in GetAllMixerViewLData.
            mixerValueData.ExtMixer[1][16] = dantInMixer.MixMatrix[16, 1];
            mixerValueData.ExtMixer[2][16] = dantInMixer.MixMatrix[16, 2];
            //ExtMixer
            mixerValueData.ExtMixer[0][17] = dantInMixer.MixMatrix[17, 0];
            mixerValueData.ExtMixer[1][17] = dantInMixer.MixMatrix[17, 1];
            mixerValueData.ExtMixer[2][17] = dantInMixer.MixMatrix[17, 2];

            //返回模型
            return mixerValueData;
        }

        /// <summary>
        /// Gives one output's sensitivity, mute, Tel and invert values, plus the Tel flags of
        /// outputs 0 to 15. The Output list therefore needs at least 16 entries whatever chanNumber
        /// is.
        /// </summary>
        private static OutputSensitivityViewData GetOutputSensitivityViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var outputter = dspParamDic["Output"][chanNumber] as Outputter;
            var viewData = new OutputSensitivityViewData()
            {
                SensitivityValue = outputter.Sensitivity,
                MuteValue = outputter.Mute,
                TelValue = outputter.Tel,
                InvertValue = outputter.Invert,
                ChanNumber = chanNumber,
                ChannelName = (dspParamDic["Output"][chanNumber] as Outputter).Alias
            };
            viewData.TelValues = new NotifyValue<bool>[16];
            for (int i = 0; i < 16; i++)
            {
                // The loop bound is a fixed 16, not MaxChannelCount.
                viewData.TelValues[i] =( dspParamDic["Output"][i] as Outputter).Tel;
            }
            return viewData;
        }

        /// <summary>
        /// Returns an empty DelayViewData when chanNumber is beyond the Delay list, or beyond the
        /// InputSource or Output list chosen by inOrOut. An inOrOut that is neither In nor Out also
        /// gives the empty object. The Xover, Expander, Compress, AGC, EQ and GEQ builders use the
        /// same guard, and the limiter uses it with a swapped index.
        /// </summary>
        private static DelayViewData GetDelayViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["Delay"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var delayParam = dspParamDic["Delay"][chanNumber] as Delay;
                    // The channel name comes from InputSource or Output depending on inOrOut, but
                    // the Delay entry is the same list index in both cases.
                    return new DelayViewData() { DelayParam = delayParam, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? (dspParamDic["InputSource"][chanNumber] as Inputter).Alias : (dspParamDic["Output"][chanNumber] as Outputter).Alias };
                }
            }
            return new DelayViewData() { };
        }

        /// <summary>
        /// Same two-step guard as GetDelayViewData, checked against the XOVER list.
        /// </summary>
        private static XoverViewData GetXoverViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["XOVER"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var xoverParam = dspParamDic["XOVER"][chanNumber] as XOVER;
                    return new XoverViewData() { XoverParam = xoverParam, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? (dspParamDic["InputSource"][chanNumber] as Inputter).Alias : (dspParamDic["Output"][chanNumber] as Outputter).Alias };
                }
            }
            return new XoverViewData();
        }

        /// <summary>
        /// Applies the 4/4 swap before the bounds checks, so both Count checks use the swapped
        /// index. ChanNumber and the channel name keep the caller's chanNumber. Example: chanNumber
        /// 2 reads Limiter entry 6 and is named after channel 2.
        /// </summary>
        private static LimiterViewData GetLimiterViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var limiterNumber = chanNumber < 8 ? (chanNumber < 4 ? chanNumber + 4 : chanNumber - 4) : chanNumber;
            if (dspParamDic["Limiter"].Count > limiterNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > limiterNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > limiterNumber))
                {
                    var limter = dspParamDic["Limiter"][limiterNumber] as Limiter;
                    return new LimiterViewData() { LimParam = limter, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? (dspParamDic["InputSource"][chanNumber] as Inputter).Alias : (dspParamDic["Output"][chanNumber] as Outputter).Alias };
                }
            }
            return new LimiterViewData();
        }

        /// <summary>
        /// Same guard pattern against the Expander list; the hard casts throw on a mismatched entry
        /// type.
        /// </summary>
        private static ExpanderViewData GetExpanderViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["Expander"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var expParam = (Expander)dspParamDic["Expander"][chanNumber];
                    return new ExpanderViewData() { ExpParam = expParam, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? ((Inputter)dspParamDic["InputSource"][chanNumber]).Alias : ((Outputter)dspParamDic["Output"][chanNumber]).Alias };
                }
            }
            return new ExpanderViewData();
        }

        /// <summary>
        /// Same guard pattern against the Compress list.
        /// </summary>
        private static CompressViewData GetCompressViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["Compress"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var comParam = (Compress)dspParamDic["Compress"][chanNumber];
                    return new CompressViewData() { ComParam = comParam, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? ((Inputter)dspParamDic["InputSource"][chanNumber]).Alias : ((Outputter)dspParamDic["Output"][chanNumber]).Alias };
                }
            }
            return new CompressViewData();
        }

        /// <summary>
        /// Same guard pattern against the AGC list.
        /// </summary>
        private static AgcViewData GetAgcViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["AGC"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var agcParam = (AGC)dspParamDic["AGC"][chanNumber];
                    return new AgcViewData() { AgcParam = agcParam, ChanNumber = chanNumber, ChannelName = inOrOut == EViewType.In ? ((Inputter)dspParamDic["InputSource"][chanNumber]).Alias : ((Outputter)dspParamDic["Output"][chanNumber]).Alias };
                }
            }
            return new AgcViewData();
        }

        /// <summary>
        /// Non-L AFC window. The per-channel switches come from INAFCMixer column 0, and three
        /// Dante arrays of MaxDanteChannelCount slots are filled only when the device reports
        /// enough channels. When a size check fails, the matching array stays all null.
        /// </summary>
        private static InAfcMixerViewData GetInAfcMixerViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var dantInMixer = dspParamDic["AFC"][0];
            var mixer = dspParamDic["INAFCMixer"][0] as Mixer;

            //业务赋值
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var viewData = new InAfcMixerViewData { };
            //业务赋值
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //业务赋值
            viewData.MixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.DanteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.DanteOutMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.MixerValues[i] = mixer.MixMatrix[i, 0];
            }
            // Dante input rows are 18 to 33 of INAFCMixer and fill slots 0 to 15, so row 18 goes
            // to slot 0. The block runs only when InputNum is at least 34, which guarantees that
            // row 33 exists. MaxDanteChannelCount must be at least 16.
            if (mixer.InputNum.Value >= 34)
            {
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteMixerValues[i - 18] = mixer.MixMatrix[i, 0];
                }
            }
            // AllMixer row 16 across output columns 18 to 33 gives the Dante output switches,
            // again only when OutputNum is at least 34.
            if (allMixer.OutputNum.Value >= 34)
            {
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteOutMixerValues[i - 18] = allMixer.MixMatrix[16, i];
                }
            }

            // The ducker and SPL switches are rows 16 and 17 of column 0.
            viewData.DuckerMixerValues = mixer.MixMatrix[16, 0];
            viewData.SplMixerValues = mixer.MixMatrix[17, 0];

            var routerOuter = (Router)dspParamDic["InAGCRouter"][0];
            var inMixer = (Mixer)dspParamDic["INDuckerMixer"][0];
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            viewData.InAncMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.DanteInAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.InDuckerMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InDuckerrouter = routerOuter.RouterOuterArray[48];
            viewData.InAnCrouter = routerOuter.RouterOuterArray[65];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InAncMixerValues[i] = inMixer.MixMatrix[i, 1];
                viewData.InDuckerMixerValues[i] = inMixer.MixMatrix[i, 0];
                viewData.InAutoMixerValues[i] = autoMixer.ChanList[i].AutoMix;
            }
            // ChanList entries 16 to 31 are read as the Dante inputs' automix flags, only when the
            // list has at least 32 entries.
            if (autoMixer.ChanList.Count >= 32)
            {
                for (int i = 0; i < 16; i++)
                {
                    viewData.DanteInAutoMixerValues[i] = autoMixer.ChanList[i + 16].AutoMix;
                }
            }
            viewData.ByPass = autoMixer.ByPass;

            return viewData;
           
            
        }

        /// <summary>
        /// ANS counterpart of GetInAfcMixerViewData. INAFCMixer column 1 supplies the channel and
        /// Dante rows, AllMixer row 17 the Dante outputs, and InANS the ANS level.
        /// </summary>
        private static InAnsMixerViewData GetInAnsMixerViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var dantInMixer = dspParamDic["INAFCMixer"][0];
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var ans = dspParamDic["InANS"][0] as ANS;
            //业务赋值
            var viewData = new InAnsMixerViewData { };
            viewData.DanteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.DanteOutMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            viewData.AnsLevel = ans.ANSLevel;
            //输入通道名称
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //业务赋值
            viewData.MixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.MixerValues[i] = (dantInMixer as Mixer).MixMatrix[i, 1];
            }
            // Same 34-input check as the AFC builder; the as-cast to Mixer is repeated at each
            // use.
            if ((dantInMixer as Mixer).InputNum.Value >= 34)
            {
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteMixerValues[i - 18] = (dantInMixer as Mixer).MixMatrix[i, 1];
                }
            }
            // Dante output switches come from AllMixer row 17 here, where the AFC builder uses row
            // 16.
            if (allMixer.OutputNum.Value >= 34)
            {
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteOutMixerValues[i - 18] = allMixer.MixMatrix[17, i];
                }
            }

            //业务赋值
            viewData.DuckerMixerValues = (dantInMixer as Mixer).MixMatrix[16, 1];
            viewData.SplMixerValues = (dantInMixer as Mixer).MixMatrix[17, 1];
            var routerOuter = (Router)dspParamDic["InAGCRouter"][0];
            var inMixer = (Mixer)dspParamDic["INDuckerMixer"][0];
            var autoMixer = (AutoMixer)dspParamDic["AutoMixer"][0];
            viewData.InAncMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.InDuckerMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.DanteInAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.InDuckerrouter = routerOuter.RouterOuterArray[48];
            viewData.InAnCrouter = routerOuter.RouterOuterArray[65];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InAncMixerValues[i] = inMixer.MixMatrix[i, 1];
                viewData.InDuckerMixerValues[i] = inMixer.MixMatrix[i, 0];
                viewData.InAutoMixerValues[i] = autoMixer.ChanList[i].AutoMix;
            }
            if (autoMixer.ChanList.Count >= 32)
            {
                for (int i = 0; i < 16; i++)
                {
                    viewData.DanteInAutoMixerValues[i] = autoMixer.ChanList[i + 16].AutoMix;
                }
            }
            viewData.ByPass = autoMixer.ByPass;

            //业务赋值
            return viewData;
        }

        /// <summary>
        /// Builds the AEC window. The AEC module supplies the level and NS level. INAFCMixer column
        /// 2 (local) and column 3 (remote) supply the channel and Dante rows, and AllMixer row 18
        /// supplies the Dante outputs. The INDuckerMixer and automixer rows are the same as in the
        /// L version.
        /// </summary>
        private static AecViewData GetAecViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var dantInMixer = dspParamDic["INAFCMixer"][0] as Mixer;
            var routerOuter = dspParamDic["InAGCRouter"][0] as Router;
            var inMixer = dspParamDic["INDuckerMixer"][0] as Mixer;
            var autoMixer = dspParamDic["AutoMixer"][0] as AutoMixer;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var aec = dspParamDic["AEC"][0] as AEC;
            //业务赋值
            var viewData = new AecViewData { };
            viewData.AecLevel = aec.AECLevel;
            viewData.AecNsLevel = aec.AECNsLevel;

            // The same fixed router slots 48 and 65 as the other mixer builders.
            viewData.InDuckerrouter = routerOuter.RouterOuterArray[48];
            viewData.InAnCrouter = routerOuter.RouterOuterArray[65];

            //Dante输入通道列表
            viewData.DanteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            //Dante输出通道列表
            viewData.DanteOutMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            //Dante 远程通道列表
            viewData.DanteRemoteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            //业务通道名称列表
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];

            
            //输入通道名称
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //设置Dante输入通道列表 设置 Dante输出通道列表
            if (dantInMixer.InputNum.Value >= 34)
            {
                // Both Dante lists read rows 18 to 33, local from column 2 and remote from column
                // 3. They stay null unless InputNum is at least 34.
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteMixerValues[i - 18] = dantInMixer.MixMatrix[i, 2];
                }
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteRemoteMixerValues[i - 18] = dantInMixer.MixMatrix[i, 3];
                }
            }
            // Dante output switches here come from AllMixer row 18.
            if (allMixer.OutputNum.Value >= 34)
            {
                for (int i = 18; i < 34; i++)
                {
                    viewData.DanteOutMixerValues[i-18] = allMixer.MixMatrix[18, i];
                }
            }

            //AEC_run_local_prompt1_16
            viewData.LocalMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount + 3];
            //AEC_run_editor1_16
            viewData.RemoteMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount ];
            // ExtMixerValues must already be allocated with three rows on AecViewData; only the
            // rows are created here.
            viewData.ExtMixerValues[0] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount ];
            viewData.ExtMixerValues[1] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount ];
            viewData.ExtMixerValues[2] = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount ];
            //Extin 开关集
            viewData.ExtBypass = new NotifyValue<bool>[3];
            viewData.ExtBypass[1] = new NotifyValue<bool>(false);
            viewData.ExtBypass[2] = new NotifyValue<bool>(false);
            viewData.ExtBypass[0] = autoMixer.ByPass;

            //业务赋值
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.LocalMixerValues[i] = dantInMixer.MixMatrix[i, 2];                 //AEC_run_local_prompt   
            }
            // Same LocalMixerValues tail as the L version: slot 16 from row 16 of column 2, and
            // the last two slots from column 3.
            viewData.LocalMixerValues[16] = dantInMixer.MixMatrix[16, 2];
            viewData.LocalMixerValues[Configuration.BasicConfig.MaxChannelCount + 1] = dantInMixer.MixMatrix[Configuration.BasicConfig.MaxChannelCount, 3];
            viewData.LocalMixerValues[Configuration.BasicConfig.MaxChannelCount + 2] = dantInMixer.MixMatrix[Configuration.BasicConfig.MaxChannelCount + 1, 3];
            viewData.InAutoMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
            viewData.DanteInAutoMixerValues=new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.RemoteMixerValues[i] = dantInMixer.MixMatrix[i, 3];                //AEC_run_editor 
                viewData.InAutoMixerValues[i] = autoMixer.ChanList[i].AutoMix;              //Allmixer                  
            }

            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                //外部混音 
                viewData.ExtMixerValues[2][i] = inMixer.MixMatrix[i, 1];
                viewData.ExtMixerValues[1][i] = inMixer.MixMatrix[i, 0];
                viewData.ExtMixerValues[0][i] = autoMixer.ChanList[i].AutoMix;
            }

            // The ducker and SPL switches are rows 16 and 17 of column 2.
            viewData.DuckerMixerValues = dantInMixer.MixMatrix[16, 2];     //AEC_ducker
            viewData.SplMixerValues = dantInMixer.MixMatrix[17, 2];    //AEC_spl

            if (autoMixer.ChanList.Count >= 32)
            {
                for (int i = 0; i < 16; i++)
                {
                    viewData.DanteInAutoMixerValues[i] = autoMixer.ChanList[i + 16].AutoMix;
                }
            }           

            //返回模型
            return viewData;
        }

        /// <summary>
        /// Gathers the ANC window. INDuckerMixer column 1 gives switches and gains for
        /// ModuleInfo.InChnnNum inputs and AllMixer row 20 gives the outputs. INAFCMixer row 17,
        /// columns 0 and 1, gives the AFC and ANS values. InAGCRouter slot 65 and the ducker
        /// threshold from InDucker complete it.
        /// </summary>
        private static AncViewData GetAncViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var anc = dspParamDic["InANC"][0] as ANC;
            var routerOuter = dspParamDic["InAGCRouter"][0] as Router;
            var inMixer = dspParamDic["INDuckerMixer"][0] as Mixer;
            var inDucker = dspParamDic["InDucker"][0] as Ducker;
            var dantInMixer = dspParamDic["INAFCMixer"][0] as Mixer;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;

            // These arrays are sized by ModuleInfo.InChnnNum, not MaxChannelCount, so
            // INDuckerMixer must have at least that many rows.
            NotifyValue<bool>[] inMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.ModuleInfo.InChnnNum];
            NotifyValue<short>[] inMixerGains = new NotifyValue<short>[Configuration.BasicConfig.ModuleInfo.InChnnNum];
            for (int i = 0; i < Configuration.BasicConfig.ModuleInfo.InChnnNum; i++)
            {
                inMixerValues[i] = inMixer.MixMatrix[i, 1];
                inMixerGains[i] = inMixer.InputGain[i, 1];
            }
            // OutputMixerValues has MaxChannelCount + 2 slots. Each channel slot comes from row
            // 20, then slot 16 from column 16 and slot 17 from column 18, so column 17 is not
            // shown.
            NotifyValue<bool>[] outputMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount + 2];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                outputMixerValues[i] = allMixer.MixMatrix[20, i];
            }
            outputMixerValues[16] = allMixer.MixMatrix[20, 16];
            outputMixerValues[17] = allMixer.MixMatrix[20, 18];

            var viewData = new AncViewData
            {
                AncParam = anc,
                RouterValue = routerOuter.RouterOuterArray[65],
                AfcValue = dantInMixer.MixMatrix[17, 0],
                AnsValue = dantInMixer.MixMatrix[17, 1],
                DuckerThresHold = inDucker.ThresHold,
                MixerValues = inMixerValues,
                MixerGains = inMixerGains,
                OutputMixerValues = outputMixerValues,
                AutoMixerSplRouter = dspParamDic["InDuckerRouter"][0] as Router,
                InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount]
            };
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //返回模型
            return viewData;
        }

        /// <summary>
        /// Counterpart of GetAncViewData for the ducker. It reads INDuckerMixer column 0 over
        /// inMixer.InputNum rows, AllMixer row 19 for the outputs, INAFCMixer row 16 for AFC and
        /// ANS, and router slot 48.
        /// </summary>
        private static DuckerViewData GetDuckerViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var inDucker = dspParamDic["InDucker"][0] as Ducker;
            var routerOuter = dspParamDic["InAGCRouter"][0] as Router;
            var inMixer = dspParamDic["INDuckerMixer"][0] as Mixer;
            var dantInMixer = dspParamDic["INAFCMixer"][0] as Mixer;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;

            // The array length follows the mixer's own InputNum, while the ANC builder uses the
            // configured InChnnNum.
            NotifyValue<bool>[] inMixerValues = new NotifyValue<bool>[inMixer.InputNum.Value];
            NotifyValue<short>[] inMixerGains = new NotifyValue<short>[inMixer.InputNum.Value];
            for (int i = 0; i < inMixer.InputNum.Value; i++)
            {
                inMixerValues[i] = inMixer.MixMatrix[i, 0];
                inMixerGains[i] = inMixer.InputGain[i, 0];
            }
            // Same output layout as ANC, from row 19: the channel slots, then columns 16 and 18 in
            // slots 16 and 17.
            NotifyValue<bool>[] outputMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount+2];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                outputMixerValues[i] = allMixer.MixMatrix[19, i];
            }
            outputMixerValues[16] = allMixer.MixMatrix[19, 16];
            outputMixerValues[17] = allMixer.MixMatrix[19, 18];

            var viewData = new DuckerViewData
            {
                DuckerParam = inDucker,
                RouterValue = routerOuter.RouterOuterArray[48],
                AfcValue = dantInMixer.MixMatrix[16, 0],
                AnsValue = dantInMixer.MixMatrix[16, 1],
                MixerGains = inMixerGains,
                MixerValues = inMixerValues,
                OutputMixerValues = outputMixerValues,
                AutoMixerDuckerRouter = dspParamDic["InDuckerRouter"][0] as Router,
                InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount]
            };
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }

            //返回模型
            return viewData;
        }

        /// <summary>
        /// Builds the automixer window: row 18 of AllMixer per channel, row 19 for the outputs (the
        /// same row as the ducker view), optional Dante output switches and Dante input names.
        /// </summary>
        private static AutoMixerViewData GetAutoMixerViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var autoMixer = dspParamDic["AutoMixer"][0] as AutoMixer;
            var dantInMixer = dspParamDic["INAFCMixer"][0] as Mixer;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            // Any exception inside the try shows a message box with AllMixer's InNum value and
            // returns an empty AutoMixerViewData. The three lookups above the try are not covered
            // by it.
            try
            {
                //automixer 矩阵
                var mixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount];
                for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
                {
                    mixerValues[i] = allMixer.MixMatrix[18, i];
                }


                //业务赋值
                var outputValue = new NotifyValue<bool>[Configuration.BasicConfig.MaxChannelCount + 2];
                for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
                {
                    outputValue[i] = allMixer.MixMatrix[19, i];
                }
                outputValue[16] = allMixer.MixMatrix[19, 16];
                outputValue[17] = allMixer.MixMatrix[19, 18];

                var viewData = new AutoMixerViewData
                {
                    AutoMixerParam = autoMixer,
                    MixerValues = mixerValues,
                    AfcValue = dantInMixer.MixMatrix[16, 0],
                    AnsValue = dantInMixer.MixMatrix[16, 1],
                    AutoMixerDuckerRouter = dspParamDic["InDuckerRouter"][0] as Router,
                    OutputMixerValues = outputValue,
                    DanteOutMixerValues = new NotifyValue<bool>[Configuration.BasicConfig.MaxDanteChannelCount]
                };
                // Dante output switches come from row 19, columns 18 to 33, only when OutputNum is
                // at least 34.
                if (allMixer.OutputNum.Value >= 34)
                {
                    for (int i = 18; i < 34; i++)
                    {
                        viewData.DanteOutMixerValues[i - 18] = allMixer.MixMatrix[19, i];
                    }
                }
                //通道列表
                viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
                viewData.DanteInputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxDanteChannelCount];
                //输入通道名称
                for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
                {
                    viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
                }
                // Dante input names are InputSource entries 18 to 33, read only when the list has
                // at least 34 entries; otherwise DanteInputChanName stays all null.
                if (dspParamDic["InputSource"].Count >= 34)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        viewData.DanteInputChanName[i] = (dspParamDic["InputSource"][i + 18] as Inputter).Alias;
                    }
                }
                return viewData;
            }
            catch (Exception)
            {
                // Blocks on a message box before returning, so this path needs a UI thread.
                System.Windows.Forms.MessageBox.Show($"allMixer.InNum====" + allMixer.InNum.Value);
                return new AutoMixerViewData();
            }
        }

        /// <summary>
        /// Passes the whole AllMixer module as MixParam and adds the input channel names; no matrix
        /// cells are picked out here.
        /// </summary>
        private static AnsViewData GetAnsViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var mixer = dspParamDic["AllMixer"][0] as Mixer;

            //通道列表
            var viewData = new AnsViewData
            {
                MixParam = mixer
            };
            viewData.InputChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxChannelCount];
            for (int i = 0; i < Configuration.BasicConfig.MaxChannelCount; i++)
            {
                viewData.InputChanName[i] = (dspParamDic["InputSource"][i] as Inputter).Alias;
            }
            //返回模型
            return viewData;
        }

        /// <summary>
        /// Takes the text display flags of the input meter (InMeter) and the output meter
        /// (OutMeter3).
        /// </summary>
        private static MeterViewData GetMeterViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            MeterViewData viewData = new MeterViewData();
            var inputMeter = dspParamDic["InMeter"][0] as Meter;
            var outputMeter = dspParamDic["OutMeter3"][0] as Meter;
            viewData.ShowInText = inputMeter.ShowValue;
            viewData.ShowOutText = outputMeter.ShowValue;

            return viewData;
        }

        /// <summary>
        /// Uses the first Output entry whose Type value is 1 as the recorder, or output 16 if none
        /// matches. Output 16 is read before the search, so the list needs at least 17 entries even
        /// when an earlier output matches.
        /// </summary>
        private static UsbViewData GetUsbViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            Outputter outputter = dspParamDic["Output"][16] as Outputter;
            for (int i = 0; i < dspParamDic["Output"].Count; i++)
            {
                
                if ((dspParamDic["Output"][i] as Outputter).Type.Value == 1)
                {
                    outputter = dspParamDic["Output"][i] as Outputter;
                    break;
                }
            }

            var viewData = new UsbViewData()
            {
                
            };
            // Copies 32 recording and mount-status flags. The view's arrays are not allocated here
            // and must come with UsbViewData.
            for (int i = 0; i < 32; i++)
            {
                viewData.RecordEnabled[i] = outputter.RecordEnabled[i];
                viewData.UsbMountstatus[i] = outputter.UsbMountstatus[i];
            }
            // Mix is column 16 of AllMixer across all 24 input rows, including slot 23, unlike the
            // channel strip builders.
            viewData.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < viewData.Mix.Length; i++)
            {
                viewData.Mix[i] = allMixer.MixMatrix[i, 16];
            }
            viewData.RecordValued = outputter.RecordValued;
            viewData.ChanGain = outputter.ChanGain;
            viewData.RecordName = outputter.RecFilename;
            viewData.Toltime = outputter.toltime;
            viewData.Stop = outputter.recstop;
            viewData.IsRecStart = outputter.IsRecStart;
            viewData.Rec = outputter.recstartpau;
            viewData.RecStatus = outputter.RecStatus;
            viewData.RecordTime = outputter.RecordTime;
            viewData.IsPlayListEmpty = outputter.IsPlayListEmpty;
            return viewData;
        }

        /// <summary>
        /// Builds the playback view from input 16 and output 16: gain and mute come from the input,
        /// recording flags and transport controls from the output.
        /// </summary>
        private static PlayViewData GetPlayViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            Outputter outputter = dspParamDic["Output"][16] as Outputter;
            Inputter inputter = dspParamDic["InputSource"][16] as Inputter;
            var viewData = new PlayViewData();
            viewData.ChanGain = inputter.ChanGain;
            viewData.Mute = inputter.Mute;

            viewData.RecordValued = outputter.RecordValued;
            for (int i = 0; i < 32; i++)
            {
                viewData.RecordEnabled[i] = outputter.RecordEnabled[i];
                viewData.UsbMountstatus[i] = outputter.UsbMountstatus[i];
            }
            // Mix is row 21 of AllMixer across output columns 0 to 23.
            viewData.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < viewData.Mix.Length; i++)
            {
                viewData.Mix[i] = allMixer.MixMatrix[21, i];
            }
            viewData.Playpau = outputter.playpu;
            viewData.Prebtn = outputter.pre;
            viewData.Nextbtn = outputter.next;
            viewData.Stopbtn = outputter.stop;
            viewData.IsPlayListEmpty = outputter.IsPlayListEmpty;
            return viewData;
        }

        /// <summary>
        /// Reads output 16 for the recorder state whatever chanNumber and inOrOut are passed.
        /// </summary>
        private static UsbRecViewData GetUsbRecViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var viewData = new UsbRecViewData();
            Outputter outputter = dspParamDic["Output"][16] as Outputter;

            for (int i = 0; i < 32; i++)
            {
                viewData.RecordEnabled[i] = outputter.RecordEnabled[i];
                viewData.UsbMountstatus[i] = outputter.UsbMountstatus[i];
            }
            viewData.RecordValued = outputter.RecordValued;

            viewData.Toltime = outputter.toltime;
            viewData.RecordName = outputter.RecFilename;
            viewData.Stop = outputter.recstop;
            viewData.Rec = outputter.recstartpau;
            viewData.IsRecStart = outputter.IsRecStart;
            viewData.RecStatus = outputter.RecStatus;
            viewData.RecordTime = outputter.RecordTime;
            viewData.IsPlayListEmpty = outputter.IsPlayListEmpty;
            return viewData;
        }

        /// <summary>
        /// Same sources as GetPlayViewData, input 16 and output 16, but without the Mix row.
        /// </summary>
        private static PlayListViewData GetPlayListViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var viewData = new PlayListViewData();
            Outputter outputter = dspParamDic["Output"][16] as Outputter;
            Inputter inputter = dspParamDic["InputSource"][16] as Inputter;
            viewData.ChanGain = inputter.ChanGain;
            viewData.Mute = inputter.Mute;

            viewData.RecordValued = outputter.RecordValued;
            for (int i = 0; i < 32; i++)
            {
                viewData.RecordEnabled[i] = outputter.RecordEnabled[i];
                viewData.UsbMountstatus[i] = outputter.UsbMountstatus[i];
            }

            viewData.Playpau = outputter.playpu;
            viewData.Prebtn = outputter.pre;
            viewData.Nextbtn = outputter.next;
            viewData.Stopbtn = outputter.stop;
            viewData.IsPlayListEmpty = outputter.IsPlayListEmpty;
            return viewData;
        }

        /// <summary>
        /// Output strip for a Dante channel. Name, gain and flags come from Output[chanNumber], and
        /// 32 recording flags are copied as in the output view.
        /// </summary>
        private static DanteOutViewData GetDanteOutViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var output = dspParamDic["Output"][chanNumber] as Outputter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var viewData = new DanteOutViewData()
            {
                ChanName = output.Alias,
                ChanGain = output.ChanGain,
                Sensitivity = output.Sensitivity,
                IsPreMeter = output.IsPre,
                ChanNumber = chanNumber,
                ValidChanGain = output.ValidChanGain,
                Mute = output.Mute,
                ShowTip = output.ShowTip,
                Invert_disable = output.Invert,
            };
            for (int i = 0; i < 32; i++)
            {
                viewData.RecordEnabled[i] = output.RecordEnabled[i];
            }
            viewData.RecordValued = output.RecordValued;


            // Mix reads column chanNumber, rows 0 to 22; slot 23 stays null.
            viewData.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < viewData.Mix.Length - 1; i++)
            {
                viewData.Mix[i] = allMixer.MixMatrix[i, chanNumber];
            }


            return viewData;
        }

        /// <summary>
        /// Input strip for a Dante channel, taken from InputSource[chanNumber].
        /// </summary>
        private static DanteInViewData GetDanteInViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var inputter = dspParamDic["InputSource"][chanNumber] as Inputter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;
            var viewData = new DanteInViewData()
            {
                ChanName = inputter.Alias,
                ChanGain = inputter.ChanGain,
                Sensitivity = inputter.Sensitivity,
                IsPreMeter = inputter.IsPre,
                ChanNumber = chanNumber,
                Mute = inputter.Mute,
                ShowTip = inputter.ShowTip,
            };

            // Mix reads AllMixer row chanNumber + 5, columns 0 to 22. This is the same +5 row
            // shift as in GetAllMixerViewLData; example: chanNumber 18 reads row 23.
            viewData.Mix = new NotifyValue<bool>[24];
            for (int i = 0; i < viewData.Mix.Length - 1; i++)
            {
                viewData.Mix[i] = allMixer.MixMatrix[chanNumber + 5, i];
            }


            return viewData;
        }

        /// <summary>
        /// Wraps DCA entry chanNumber. The index is not range-checked, so an out-of-range channel
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static DcaViewData GetDcaViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {
            var dcaper = dspParamDic["DCA"][chanNumber] as DCAer;  
            return new DcaViewData()
            {
                DcAerParam = dcaper,
                ChanNumber = chanNumber
            };
        }

        /// <summary>
        /// The window's channel is offset by one in both lists: chanNumber 20 reads InputSource 21
        /// and Output 21.
        /// </summary>
        private static TelQicViewData GetTelQicViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber)
        {         
            //获取输入、输出通道
            var input = dspParamDic["InputSource"][chanNumber + 1] as Inputter;
            var output= dspParamDic["Output"][chanNumber + 1] as Outputter;
            var allMixer = dspParamDic["AllMixer"][0] as Mixer;

            var viewData = new TelQicViewData()
            {
                inChanGain = input.ChanGain,
                outChanGain = output.ChanGain,
                InMute = input.Mute,
                OutMute = output.Mute
            };
            // InMix reads row chanNumber + 6, which is the offset input index plus the +5 row
            // shift; for chanNumber 20 that is row 26. OutMix reads column chanNumber + 1. Both
            // fill slots 0 to 22 and leave slot 23 null.
            viewData.InMix = new NotifyValue<bool>[24];
            viewData.OutMix = new NotifyValue<bool>[24];
            for (int i = 0; i < viewData.InMix.Length -1; i++)
            {
                viewData.InMix[i] = allMixer.MixMatrix[chanNumber + 1 + 1+4, i];
            }            
            for (int i = 0; i < viewData.OutMix.Length - 1; i++)
            {
                viewData.OutMix[i] = allMixer.MixMatrix[i, chanNumber + 1];
            }
            return viewData;
        }

        /// <summary>
        /// 获取显示用内存对象（表达一个窗口实例内容）
        /// </summary>
        /// <param name="t">传入界面Config.xaml.cs类名参数，如：typeof(PatchWin))</param>
        public static IViewData GetViewData(Type t)
        {
            // Only types registered with the one-argument shape work here. For any other shape the
            // as-cast gives null and invoking it throws NullReferenceException. An unregistered
            // type returns null, and the data comes from DevManager.CurrentVertex.
            if (ViewDataFuncDic.ContainsKey(t))
            {
                return (ViewDataFuncDic[t] as Func<Dictionary<string, List<BaseParam>>, IViewData>)(DevManager.CurrentVertex.DspParamDic);
            }
            return null;
        }

        /// <summary>
        /// 获取显示用内存对象（表达一个窗口实例内容）
        /// </summary>
        /// <param name="t">传入界面Config.xaml.cs类名参数，如：typeof(PatchWin))</param>
        /// <param name="ch">窗口通道（无通道传 -1）</param>
        public static IViewData GetViewData(Type t, int ch)
        {
            // Uses a type test, so a type registered with another shape returns null instead of
            // throwing. Exceptions from the builder itself still reach the caller.
            if (ViewDataFuncDic.ContainsKey(t))
            {
                if (
                    ViewDataFuncDic[t] is Func<Dictionary<string, List<BaseParam>>, int, IViewData> func)
                {
                    return func(DevManager.CurrentVertex.DspParamDic, ch);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取显示用内存对象（表达一个窗口实例内容）
        /// </summary>
        /// <param name="t">传入界面Config.xaml.cs类名参数，如：typeof(PatchWin))</param>
        /// <param name="ch">窗口通道（无通道传 -1）</param>
        /// <param name="inOrOut">窗口通道属于输入还是输出窗口</param>
        public static IViewData GetViewData(Type t, int ch, EViewType inOrOut, int rerver)
        {
            // The EViewType builders run inside try/catch, so a shape mismatch, a missing
            // dictionary key or an index out of range all end as a null result.
            if (ViewDataFuncDic.ContainsKey(t))
            {
                try
                {
                    return (ViewDataFuncDic[t] as Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>)(DevManager.CurrentVertex.DspParamDic, ch, inOrOut);
                }
                catch (Exception)
                {
                }

            }
            return null;
        }

        /// <summary>
        /// 获取显示用内存对象（输入、输出两个通道索引）
        /// </summary>
        public static IViewData GetViewData(Type t, int ch, int och)
        {
            // Only AllMixerViewLData is registered with two int arguments. An unregistered type
            // writes a console line and returns null; a registered type of another shape returns
            // null without output.
            if (ViewDataFuncDic.ContainsKey(t))
            {
                if (ViewDataFuncDic[t] is Func<Dictionary<string, List<BaseParam>>, int, int, IViewData> func)
                {
                    return func(DevManager.CurrentVertex.DspParamDic, ch, och);
                }
            }
            else
            {
                Console.WriteLine("not null .........");
            }
            return null;
        }


        /// <summary>
        /// 参数初始化用
        /// </summary>
        public static T GetBackUpViewData<T>() where T : class, IViewData, new()
        {
            // Runs the same builders on ParamResetService.DspParamBackupDic, so the result
            // reflects the stored backup parameters rather than the live device.
            return GetViewData<T>(ParamResetService.DspParamBackupDic);
        }


        public static T GetBackUpViewData<T>(int chanNumber) where T : class, IViewData, new()
        {
            return GetViewData<T>(ParamResetService.DspParamBackupDic, chanNumber);
        }

        /// <summary>
        /// 参数初始化用（带inOrOut）
        /// </summary>
        /// <param name="chanNumber"></param>
        /// <param name="inOrOut"></param>
        /// <typeparam name="T"></typeparam>
        public static T GetBackUpViewData<T>(int chanNumber, EViewType inOrOut) where T : class, IViewData, new()
        {
            // The trailing 0 fills the private overload's fourth parameter, which the delegate
            // call does not pass on.
            return GetViewData<T>(ParamResetService.DspParamBackupDic, chanNumber, inOrOut, 0);
        }

        /// <summary>
        /// T is both the lookup key and the result type. If the builder returns something that is
        /// not a T, the final as-cast yields null.
        /// </summary>
        private static T GetViewData<T>(Dictionary<string, List<BaseParam>> dspParamDic) where T : class, IViewData, new()
        {
            Type t = typeof(T);
            if (ViewDataFuncDic.ContainsKey(t))
            {
                return (ViewDataFuncDic[t] as Func<Dictionary<string, List<BaseParam>>, IViewData>)(dspParamDic) as T;
            }
            else
                return null;
        }

        private static T GetViewData<T>(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber) where T : class, IViewData, new()
        {
            Type t = typeof(T);
            if (ViewDataFuncDic.ContainsKey(t))
            {
                // A registered T of another shape makes the delegate cast null, and the call
                // throws NullReferenceException; nothing here catches it.
                return (ViewDataFuncDic[t] as Func<Dictionary<string, List<BaseParam>>, int, IViewData>)(dspParamDic, chanNumber) as T;
            }
            else
                return null;
        }

        private static T GetViewData<T>(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut, int rer) where T : class, IViewData, new()
        {
            Type t = typeof(T);
            if (ViewDataFuncDic.ContainsKey(t))
            {
                // Unlike the public EViewType overload, there is no try/catch here, so builder
                // exceptions on the backup data reach the caller.
                return (ViewDataFuncDic[t] as Func<Dictionary<string, List<BaseParam>>, int, EViewType, IViewData>)(dspParamDic, chanNumber, inOrOut) as T;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns an empty InputSourceViewData for channels above 15, so generator and router data
        /// exist only for channels 0 to 15. The inputter is looked up first, so chanNumber must
        /// still exist in InputSource.
        /// </summary>
        private static InputSourceViewData GetInputSourceViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var inputter = dspParamDic["InputSource"][chanNumber] as Inputter;
            if (chanNumber > 15)
            {
                return new InputSourceViewData();
            }
            var gen = dspParamDic["GEN"][chanNumber] as GEN;
            var routerOuter = (Router)dspParamDic["InRouter"][0];
            // Same router layout as the L version: slot chanNumber for the meter reference and
            // chanNumber + MaxChannelCount for the output reference.
            NotifyValue<int> meterRefInRouter = routerOuter.RouterOuterArray[chanNumber];
            NotifyValue<int> outputRefInRouter = routerOuter.RouterOuterArray[chanNumber + Configuration.BasicConfig.MaxChannelCount];
            return new InputSourceViewData
            {
                Invert = inputter.Invert,
                Phant = inputter.Phant,
                Mute = inputter.Mute,
                Sensitivity = inputter.Sensitivity,
                DisSensitivity = inputter.DisSensitivity,
                GLevel = gen.SignalGenAttr.Level,
                GFreq = gen.SignalGenAttr.Freq,
                GAvail = gen.Avail,
                GType = gen.SignalGenType,
                MeterRefInRouterValue = meterRefInRouter,
                OutputRefInRouterValue = outputRefInRouter,
                ChanNumber = chanNumber,
                ChannelName = inputter.Alias
            };
        }

        /// <summary>
        /// Lists 16 Dante input and output channels.
        /// </summary>
        private static DanteChnViewData GetDanteChnViewData(Dictionary<string, List<BaseParam>> dspParamDic)
        {
            var viewData = new DanteChnViewData();
            var inMeter = dspParamDic["InMeter"][0] as Meter;
            var outMeter3 = dspParamDic["OutMeter3"][0] as Meter;
            //dante输入通道名称列表
            viewData.DanteInChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.DanteOutChanName = new NotifyValue<string>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.InMeterValues = new NotifyValue<float>[Configuration.BasicConfig.MaxDanteChannelCount];
            viewData.OutMeterValues = new NotifyValue<float>[Configuration.BasicConfig.MaxDanteChannelCount];
            // Names come from InputSource and Output entries 18 to 33, while meter levels come
            // from entries 16 to 31 of each meter. Example: i = 0 pairs the name at index 18 with
            // level 16.
            for (int i = 0; i < 16; i++)
            {
                viewData.DanteInChanName[i] = (dspParamDic["InputSource"][i + 18] as Inputter).Alias;
                viewData.DanteOutChanName[i] = (dspParamDic["Output"][i + 18] as Outputter).Alias;
                viewData.InMeterValues[i] = inMeter.LevelValue[i + 16];
                viewData.OutMeterValues[i] = outMeter3.LevelValue[i + 16];
            }
            return viewData;
        }

        /// <summary>
        /// Uses the INPEQ5 list for both In and Out, so an output channel also gets the INPEQ5
        /// entry at its index.
        /// </summary>
        private static EqViewData GetEqViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            if (dspParamDic["INPEQ5"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var eqParam = dspParamDic["INPEQ5"][chanNumber] as Equalizer_P;
                    return new EqViewData
                    {
                        EqParam = eqParam,
                        ChanNumber = chanNumber,
                        ChannelName = inOrOut == EViewType.In ? (dspParamDic["InputSource"][chanNumber] as Inputter).Alias : (dspParamDic["Output"][chanNumber] as Outputter).Alias
                    };
                }
            }

            return new EqViewData();

        }

        /// <summary>
        /// Applies the same first-eight swap as the full mixer grid and the limiter. OUTPEQ31 and
        /// XOVER are read at the swapped index, while ChanNumber and the name keep the caller's
        /// number. Example: chanNumber 5 reads entry 1 of both lists and is named after channel 5.
        /// </summary>
        private static GeqViewData GetGeqViewData(Dictionary<string, List<BaseParam>> dspParamDic, int chanNumber, EViewType inOrOut)
        {
            var viewNumber = chanNumber;
            //4/16倍数顺序调整
            chanNumber = chanNumber < 8 ? (chanNumber < 4 ? chanNumber + 4 : chanNumber - 4) : chanNumber;

            // The Count checks use the swapped index, while the alias lookup uses viewNumber.
            // Within 0 to 7 both stay below 8, and above 7 they are equal, so the checks also
            // cover the name.
            if (dspParamDic["OUTPEQ31"].Count > chanNumber)
            {
                if ((inOrOut == EViewType.In && dspParamDic["InputSource"].Count > chanNumber) || (inOrOut == EViewType.Out && dspParamDic["Output"].Count > chanNumber))
                {
                    var geqParam = dspParamDic["OUTPEQ31"][chanNumber] as Equalizer_G;
                    var geqViewData = new GeqViewData
                    {
                        GEqParam = geqParam,
                        ChanNumber = viewNumber,
                        ChannelName = inOrOut == EViewType.In ? (dspParamDic["InputSource"][viewNumber] as Inputter).Alias : (dspParamDic["Output"][viewNumber] as Outputter).Alias
                    };
                    // XOVER has no Count check of its own, so it needs at least as many entries as
                    // OUTPEQ31 for the guard above to cover it.
                    geqViewData.XoverParam = dspParamDic["XOVER"][chanNumber] as XOVER;
                    // Creates one Filter per GEQGain band. Each filter uses the module's Bandwidth
                    // as its Q, is tagged with the swapped channel index and starts not bypassed.
                    for (int i = 0; i < geqParam.GEQGain.Count; i++)
                    {
                        var filter = new Filter
                        {
                            ChnnIndex = chanNumber,
                            Gain = geqParam.GEQGain[i],
                            QValue = geqParam.Bandwidth,
                            ByPass = { Value = false }
                        };
                        geqViewData.GeqFilter.Add(filter);
                    }
                    return geqViewData;
                }
            }

            return new GeqViewData();
        }
    }
}
