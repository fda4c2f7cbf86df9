/*
 * Fluent wrapper that writes numeric settings straight into the fields of the TextBox it holds. It
 * keeps no state of its own, so each call takes effect on that TextBox at once, and a later call
 * for the same setting overwrites an earlier one. Every method returns the same wrapper so calls
 * chain.
 */
namespace Omu.AwesomeWebForms
{
    public class NumericCfg
    {
        private readonly TextBox textbox;

        public NumericCfg(TextBox textbox)
        {
            this.textbox = textbox;
        }

        public NumericCfg ShowSpinners(bool o)
        {
            textbox.showSpinners = o;
            return this;
        }

        public NumericCfg Step(double o)
        {
            textbox.step = o;
            return this;
        }

        public NumericCfg Decimals(int count = 0)
        {
            // Called with no argument, this sets zero decimals.
            textbox.decimals = count;
            return this;
        }

        public NumericCfg Max(double maxValue)
        {
            // Min and Max are stored as given, without being compared to each other.
            textbox.max = maxValue;
            return this;
        }

        public NumericCfg Min(double minValue)
        {
            textbox.min = minValue;
            return this;
        }

        public NumericCfg AllowNegative()
        {
            // This can only switch the flag on; no method here switches it off.
            textbox.allowNegative = true;
            return this;
        }

        public NumericCfg NoFocusOnSpin(bool noFocusOnSpin)
        {
            textbox.noFocusOnSpin = noFocusOnSpin;
            return this;
        }

        public NumericCfg BigSpinButtons(bool val)
        {
            textbox.bigSpinButtons = val;
            return this;
        }
    }
}
