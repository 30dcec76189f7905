/*
 * Holds an on/off switch and a gain for every input-output pair, each created per cell by the
 * constructor. The parameterless form builds 34 inputs by 64 outputs.
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// A matrix mixer: which input reaches which output, and at what gain (0.01 dB).
    /// </summary>
    public class Mixer : BaseParam
    {
        public NotifyValue<bool>[,] MixMatrix;
        public NotifyValue<short>[,] InputGain;
        public NotifyValue<int> InputNum;
        public NotifyValue<int> OutputNum;
        public NotifyValue<int> InNum;

        public Mixer() : this(34, 64)
        {
        }

        public Mixer(int inputs, int outputs)
        {
            // Both arrays are indexed [input, output]. Mixer(34, 4) gives 136 cells in each.
            MixMatrix = new NotifyValue<bool>[inputs, outputs];
            InputGain = new NotifyValue<short>[inputs, outputs];
            for (var i = 0; i < inputs; i++)
            {
                for (var o = 0; o < outputs; o++)
                {
                    MixMatrix[i, o] = new NotifyValue<bool>(false);
                    // Every cell gets its own gain clamped to -72 dB to +12 dB. The range fits a
                    // short.
                    InputGain[i, o] = new NotifyValue<short>(-7200, 1200, 0);
                }
            }
            InputNum = new NotifyValue<int>(inputs);
            OutputNum = new NotifyValue<int>(outputs);
            // Starts equal to inputs, as InputNum does.
            InNum = new NotifyValue<int>(inputs);
        }
    }
}
