namespace Omu.AwesomeWebForms
{
    using System;
    using System.Web;

    public interface IAweBaseHelper : IHtmlString
    {
    }

    /// <summary>
    /// Base of all rendering helpers; output goes through Do so the trial check runs on both
    /// ToString and ToHtmlString.
    /// </summary>
    public abstract class AwesomeHelperBase : IAweBaseHelper
    {
        protected readonly AweInfo ai;

        private string Do()
        {
            // A pro() result of zero renders normally with no trial notice.
            if (pro() == 0)
            {
                return this.Render();
            }

            var trialEnd = new DateTime(2025, 2, 20);
            var today = DateTime.UtcNow;

            if (today < trialEnd)
            {
                var OneOutOfxtimes = 100;
                if (pro() > 1)
                {
                    OneOutOfxtimes = 30;
                }
                var daysLeft = (trialEnd - today).TotalDays;
                // More than ten days before the end, the chance is 1 in OneOutOfxtimes; closer, it
                // becomes 1 in the remaining days, floored at 5, so the notice shows more often
                // near the end.
                var left = daysLeft > 10 ? OneOutOfxtimes : (int)daysLeft;
                if (left < 5)
                {
                    left = 5;
                }
                // Random is shared and not thread-safe; concurrent requests can corrupt its state.
                var shouldShow = Random.Next(left) == 3;
                var warn = shouldShow ? "<p>using Trial Version of ASP.net Core Awesome<br/> https://www.componentvendor.example</p>" : string.Empty;
                return this.Render() + warn;
            }

            // After the end date the control is not rendered at all.
            return "Trial Version of ASP.net Awesome expired ( https://www.componentvendor.example )";
        }

        /// <summary>
        /// Subclasses override this to turn on the trial behaviour; values above 1 use the more
        /// frequent notice.
        /// </summary>
        internal virtual int pro()
        {
            return 0;
        }

        public override string ToString()
        {
            return this.Do();
        }

        //from System.Random documentation
        //One instance of Random should be used to generate a stream of pseudo-random numbers, 
        //instead of creating new Random objects to generate one random number. 
        //Instances of Random that are created in close physical proximity in time are likely to 
        //generate the same series of random numbers because their default seed is based on the system clock.
        private static readonly Random Random = new Random();

        public string ToHtmlString()
        {
            return this.Do();
        }

        internal abstract string Render();

        protected AwesomeHelperBase(AweInfo aweInfo)
        {
            this.ai = aweInfo;
        }

        public AweInfo Awe
        {
            get
            {
                return this.ai;
            }
        }
    }
}
