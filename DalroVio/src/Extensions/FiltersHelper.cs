/*
 * Filters strings against wildcard patterns in which '*' and '%' both stand for any run of
 * characters. getFilterActions turns a pattern into a lazy sequence of (action, segment) tests,
 * and all of them must pass. The enumerable overloads and MatchesFilter run each test through
 * doesFilterMatch with a StringComparison. The queryable overloads turn each test into a Where
 * with a call to a string method resolved once in the static constructor. A null, blank or
 * single-wildcard pattern yields no tests, so everything matches.
 */
using System.Linq.Expressions;
using System.Reflection;


namespace DalroVio.Extensions
{
    public static class FiltersHelper
    {
        #region Private Types
        /// <summary>
        /// What kind of action to do when filtering
        /// </summary>
        private enum WhatToDo
        {
            /// <summary>
            /// filter[...]filter[...]filter
            /// </summary>
            Contains,
            /// <summary>
            /// filter[...]
            /// </summary>
            StartsWith,
            /// <summary>
            /// [...]filter
            /// </summary>
            EndsWith,
            /// <summary>
            /// filter
            /// </summary>
            Equals
        }
        #endregion Private Types

        #region Fields
        private static readonly MethodInfo m_stringContains;
        private static readonly MethodInfo m_stringEndsWith;
        private static readonly MethodInfo m_stringEquals;
        private static readonly MethodInfo m_stringStartsWith;
        #endregion Fields

        static FiltersHelper()
        {
            var stringType = typeof(string);
            // One-argument overloads are resolved so the queryable path can build method-call
            // expressions; they take no StringComparison, so case handling there is left to the
            // method or the query provider.
            m_stringContains = stringType.GetMethod("Contains", new[] { stringType }) ?? throw new MissingMethodException("Can't find string contains");
            m_stringStartsWith = stringType.GetMethod("StartsWith", new[] { stringType }) ?? throw new MissingMethodException("Can't find string starts with");
            m_stringEndsWith = stringType.GetMethod("EndsWith", new[] { stringType }) ?? throw new MissingMethodException("Can't find string ends with");
            m_stringEquals = stringType.GetMethod("Equals", new[] { stringType }) ?? throw new MissingMethodException("Can't find string equals");
        }
        private static bool doesFilterMatch(string text, string purgedFilter, StringComparison comparison, WhatToDo action)
        {
            // text is the instance here, so a null text, or a selector that returns null, throws
            // NullReferenceException.
            return action switch
            {
                WhatToDo.Contains => text.Contains(purgedFilter, comparison),
                WhatToDo.StartsWith => text.StartsWith(purgedFilter, comparison),
                WhatToDo.EndsWith => text.EndsWith(purgedFilter, comparison),
                WhatToDo.Equals => text.Equals(purgedFilter, comparison),
                _ => throw new ArgumentOutOfRangeException(),
            };
        }
        private static IEnumerable<(WhatToDo action, string purgedFilter)> getFilterActions(string filter)
        {
            if (filter == null || string.IsNullOrWhiteSpace(filter))
            { yield break; }

            // Only the first and last characters decide anchoring; wildcards inside the pattern
            // just split it.
            var startWith = filter.First() == '%' || (filter.First() == '*');
            var endsWith = filter.Last() == '%' || (filter.Last() == '*');

            if ((startWith || endsWith) && filter.Length == 1)
            { yield break; }

            // RemoveEmptyEntries folds runs of wildcards, so 'a**b' splits like 'a*b'. A pattern
            // such as '**' leaves no segment and yields no test.
            var splitted = filter.Split(new[] { '*', '%' }, StringSplitOptions.RemoveEmptyEntries);

            if (splitted.Length == 1)
            {
                // With one segment, '*abc*' gives Contains, '*abc' gives EndsWith, 'abc*' gives
                // StartsWith and 'abc' gives Equals.
                if (startWith && endsWith)
                {
                    yield return (WhatToDo.Contains, splitted[0]);
                }
                else if (startWith)
                {
                    yield return (WhatToDo.EndsWith, splitted[0]);
                }
                else if (endsWith)
                {
                    yield return (WhatToDo.StartsWith, splitted[0]);
                }
                else
                {
                    yield return (WhatToDo.Equals, splitted[0]);
                }
            }
            else
            {
                // The first segment is anchored at the start unless the pattern opens with a
                // wildcard, and the last at the end unless it closes with one; middle segments use
                // Contains. For example, 'a*b*c' gives StartsWith a, Contains b and EndsWith c,
                // each tested against the whole text on its own.
                for (int i = 0; i < splitted.Length; i++)
                {
                    if (i == 0)
                    {
                        if (startWith)
                        {
                            yield return (WhatToDo.Contains, splitted[i]);
                        }
                        else
                        {
                            yield return (WhatToDo.StartsWith, splitted[i]);
                        }
                    }
                    else if ((i == splitted.Length - 1))
                    {
                        if (endsWith)
                        {
                            yield return (WhatToDo.Contains, splitted[i]);
                        }
                        else
                        {
                            yield return (WhatToDo.EndsWith, splitted[i]);
                        }
                    }
                    else
                    {
                        yield return (WhatToDo.Contains, splitted[i]);
                    }
                }
            }
        }

        public static IEnumerable<string> Filter(this IEnumerable<string> current, string filter, StringComparison comparison)
        {
            return current.Filter(filter, comparison, the_text_to_check => the_text_to_check);
        }

        public static IEnumerable<T> Filter<T>(this IEnumerable<T> current, string filter, StringComparison comparison, Func<T, string> getValue)
        {
            var actions = getFilterActions(filter);
            var res = current;
            foreach (var (action, purgedFilter) in actions)
            {
                // The deconstructed foreach variables are new on each iteration, so each deferred
                // Where keeps its own action and segment. getValue runs once per test per element.
                res = res.Where(_ => doesFilterMatch(getValue(_), purgedFilter, comparison, action));
            }
            return res;
        }

        public static IQueryable<string> Filter(this IQueryable<string> queryable, string filter)
        {
            return queryable.Filter(filter, (string _) => _);
        }

        public static IQueryable<T> Filter<T>(this IQueryable<T> queryable, string filter, Expression<Func<T, string>> getValue)
        {
            var actions = getFilterActions(filter);
            var res = queryable;
            foreach (var (action, purgedFilter) in actions)
            {
                var method = action switch
                {
                    WhatToDo.Contains => m_stringContains,
                    WhatToDo.StartsWith => m_stringStartsWith,
                    WhatToDo.EndsWith => m_stringEndsWith,
                    WhatToDo.Equals => m_stringEquals,
                    _ => throw new ArgumentOutOfRangeException(),
                };
                // getValue's body is reused with its own parameter, so the predicate reads like s
                // => sel(s).StartsWith("abc") and does not invoke the selector.
                var expression = Expression.Lambda<Func<T, bool>>(
                         Expression.Call(getValue.Body, method, Expression.Constant(purgedFilter, typeof(string))),
                         getValue.Parameters);
                res = res.Where(expression);
            }
            return res;
        }

        public static bool MatchesFilter(this string text, string filter, StringComparison comparison)
        {
            // All over an empty sequence is true, so a pattern with no tests matches any text.
            return getFilterActions(filter).All(_ => doesFilterMatch(text, _.purgedFilter, comparison, _.action));
        }
    }
}
