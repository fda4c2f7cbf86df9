/*
 * Fluent builder that collects extra validation rules per property name, each as rule name to
 * message, plus lists of properties related to a name. Every method returns the builder so calls
 * chain, and both dictionaries are exposed live through AdditRules and Related.
 */
using System.Collections.Generic;

namespace Omu.Awem.Helpers
{
    public class VldRulesBld
    {
        private readonly IDictionary<string, IDictionary<string, string>> additRules = new Dictionary<string, IDictionary<string, string>>();
        private IDictionary<string, List<string>> related = new Dictionary<string, List<string>>();

        public IDictionary<string, IDictionary<string, string>> AdditRules
        {
            get { return additRules; }
        }

        public IDictionary<string, List<string>> Related
        {
            get { return related; }
        }

        /// <summary>
        /// Dictionary.Add throws if the name already has rules, including rules added through the
        /// other overload.
        /// </summary>
        public VldRulesBld Prop(string name, IDictionary<string, string> ruleNamesMsgs)
        {
            AdditRules.Add(name, ruleNamesMsgs);
            return this;
        }

        /// <summary>
        /// Creates the inner dictionary on first use; adding the same ruleName twice for one
        /// property throws from Add.
        /// </summary>
        public VldRulesBld Prop(string name, string ruleName, string message)
        {
            if (!additRules.ContainsKey(name))
                additRules.Add(name, new Dictionary<string, string>());
            var d = additRules[name];
            d.Add(ruleName, message);
            return this;
        }

        /// <summary>
        /// Duplicates are kept: Relate("A", "B") twice gives A the list ["B", "B"].
        /// </summary>
        public VldRulesBld Relate(string name, string prop)
        {
            if (!related.ContainsKey(name))
                related.Add(name, new List<string>());
            var d = related[name];
            d.Add(prop);
            return this;
        }
    }
}
