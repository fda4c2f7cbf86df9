/*
 * Runs data-annotation validation on an object and collects each failure into a ValidState, which
 * maps member names to arrays of messages. The state is valid only when no error was recorded.
 * ToInlineErrors wraps the dictionary in an anonymous object with an errors property.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Omu.Awem.Utils
{
    public static class ModelUtil
    {
        public static ValidState Validate(object input)
        {
            var result = new ValidState();
            var vc = new ValidationContext(input);
            var results = new List<ValidationResult>();
            // Passing true checks every validation attribute, not only Required; the bool result
            // is not needed because the list holds the failures.
            Validator.TryValidateObject(input, vc, results, true);
            result.AddResults(results);
            return result;
        }
    }

    public class ValidState
    {
        private readonly IDictionary<string, string[]> errors = new Dictionary<string, string[]>();

        public bool IsValid()
        {
            return errors.Count == 0;
        }

        public void Add(string name, string message)
        {
            // A second message for the same name is appended: ["a"] becomes ["a", "b"].
            if (!errors.ContainsKey(name)) errors.Add(name, new[] { message });
            else errors[name] = errors[name].Concat(new[] { message }).ToArray();
        }

        public void AddResults(ICollection<ValidationResult> results)
        {
            foreach (var result in results)
            {
                // Results with no member names are added under the empty name, for the whole
                // object.
                foreach (var memberName in result.MemberNames.DefaultIfEmpty(string.Empty))
                {
                    Add(memberName, result.ErrorMessage);
                }
            }
        }

        public object ToInlineErrors()
        {
            // The anonymous object holds the live dictionary, so later Add calls show through it.
            return new
            {
                errors,
            };
        }
    }
}
