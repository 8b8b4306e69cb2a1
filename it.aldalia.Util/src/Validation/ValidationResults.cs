using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace it.aldalia.Util.Validation
{
    /// <summary>
    /// The failed rules of a validation; valid when there are none.
    /// </summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return _results.Count == 0; }
        }

        public void AddResult(ValidationResult result)
        {
            _results.Add(result);
        }

        public void AddAllResults(IEnumerable<ValidationResult> results)
        {
            _results.AddRange(results);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The error messages, one a line.
        /// </summary>
        public override string ToString()
        {
            List<string> messages = _results.ConvertAll(result => result.ErrorMessage);
            return String.Join(Environment.NewLine, messages);
        }
    }
}
