namespace Omu.AwesomeWebForms
{
    public class NumericInputOpt : TextBoxOpt
    {
        public bool? ShowSpinners { get; set; }
        public double? Step { get; set; }
        public int? Decimals { get; set; }

        /// <summary>
        /// Write-only. Note the mapping: true sets Decimals to 0, and false clears it to null.
        /// </summary>
        public bool AllowDecimals
        {
            set { if (value) Decimals = 0; else Decimals = null; }
        }

        public double? Max { get; set; }
        public double? Min { get; set; }
        public bool AllowNegative { get; set; }
        public bool NoFocusOnSpin { get; set; }
        public bool BigSpinButtons { get; set; }
        public bool ReadonlyInput { get; set; }
    }
}
