/*
 * Wraps ValidationHelper with fixed validation steps: Online for single property values, Post for
 * whole objects, and both together for a full check. Each Try method returns the
 * ValidationResults. The matching method without Try turns an invalid result into an
 * ArgumentException whose message is the results' text.
 */
using System;
using it.aldalia.Util.Validation;

namespace it.aldalia.Framework.Commons.Validation
{
    /// <summary>
    /// Gestisce i processi di validazione dei soggetti
    /// </summary>
    public static class EntityValidationHelper
    {
        /// <summary>
        /// Esegui la validazione "OnLine" della proprietà.
        /// </summary>
        /// <typeparam name="T">Tipo della proprietà da convalidare</typeparam>
        /// <param name="propertyName">Il nome della proprietà da convalidare</param>
        /// <param name="value">Il valore da convalidare</param>
        public static void OnlineValidate<T>(string propertyName, Object value)
        {
            // Checks one value against the Online-step rules for propertyName on type T; no
            // instance of T is passed.
            ValidationHelper.ValidateProperty<T>(propertyName, value, ValidationStep.Online);

        }
        /// <summary>
        ///  Esegui la validazione dei dati del soggetto in modalità "Post"
        /// </summary>
        /// <param name="target">Il soggetto da approvare</param>
        /// <typeparam name="T">Il tipo dell</typeparam>
        public static void PostValidate<T>(T target)
        {
            ValidationResults results = TryPostValidate<T>(target);
            if (!results.IsValid)
                throw new ArgumentException(results.ToString());
        }
        /// <summary>
        /// Esegui la validazione dei dati del soggetto in modalità "Post"
        /// </summary>
        /// <param name="target">Il soggetto da approvare</param>
        /// <returns>I risultati della validazione</returns>
        /// <typeparam name="T">Il tipo dell</typeparam>
        public static ValidationResults TryPostValidate<T>(T target)
        {
            // Only Post-step rules run here; Online rules on the whole object are checked by
            // TryFullPostValidate.
            return ValidationHelper.ValidateObject<T>(target, ValidationStep.Post);
        }
        /// <summary>
        /// Esegui la validazione dei dati del soggetto in modalità "Post"
        /// </summary>
        /// <param name="target">Il soggetto da approvare</param>
        /// <returns>I risultati della validazione</returns>
        public static ValidationResults TryPostValidate(object target)
        {
            // Untyped overload for callers that hold the target only as object.
            return ValidationHelper.ValidateObject(target, ValidationStep.Post);
        }
        /// <summary>
        /// Esegui la validazione dei dati del soggetto in modalità "Post"
        /// </summary>
        /// <param name="target">Il soggetto da approvare</param>
        /// <typeparam name="T">Il tipo dell</typeparam>
        public static void FullPostValidate<T>(T target)
        {
            // Throws only after both steps have run, so the exception text can list failures from
            // both.
            ValidationResults results = TryFullPostValidate<T>(target);
            if (!results.IsValid)
                throw new ArgumentException(results.ToString());
        }
        /// <summary>
        /// Esegui la validazione dei dati del soggetto in modalità "Post"
        /// </summary>
        /// <param name="target">Il soggetto da approvare</param>
        /// <typeparam name="T">Il tipo dell</typeparam>
        public static ValidationResults TryFullPostValidate<T>(T target)
        {
            // Both steps always run, Online first and then Post, and their results are merged into
            // one fresh ValidationResults, so a single call reports failures from either step.
            ValidationResults globalResults = new ValidationResults();
            
            ValidationResults results = ValidationHelper.ValidateObject<T>(target, ValidationStep.Online);
            globalResults.AddAllResults(results);
            ValidationResults postResults = ValidationHelper.ValidateObject<T>(target, ValidationStep.Post);
            globalResults.AddAllResults(postResults);
            return globalResults;
        }
    }
}
