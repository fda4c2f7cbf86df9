namespace Omu.AwesomeWebForms
{
    public class NumericInputOpt : TextBoxOpt
    {
        public bool? ShowSpinners { get; set; }
        public double? Step { get; set; }
        public int? Decimals { get; set; }

        /// <summary>
        /// Write-only. True clears Decimals to null, the default precision, and false sets it to 0.
        /// </summary>
        public bool AllowDecimals
        {
            set { if (value) Decimals = null; else Decimals = 0; }
        }

        public double? Max { get; set; }
        public double? Min { get; set; }
        public bool AllowNegative { get; set; }
        public bool NoFocusOnSpin { get; set; }
        public bool BigSpinButtons { get; set; }
        public bool ReadonlyInput { get; set; }
    }
}
