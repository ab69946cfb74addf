using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace TeltaTia
{
    /// <summary>Extension methods of strings, collections and exceptions that the client calls.</summary>
    public static partial class Extensions
    {
        public static bool IsNotNullNorEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The named groups of the pattern's first match in the input, by group name (a group that did not
        /// take part has no entry); an empty dictionary when the pattern does not match.
        /// </summary>
        public static Dictionary<string, string> MatchValues(this string input, string pattern)
        {
            var result = new Dictionary<string, string>();
            if (input == null)
            {
                return result;
            }
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            var match = regex.Match(input);
            if (!match.Success)
            {
                return result;
            }
            foreach (var name in regex.GetGroupNames().Where(n => !char.IsDigit(n[0])))
            {
                if (match.Groups[name].Success)
                {
                    result[name] = match.Groups[name].Value;
                }
            }
            return result;
        }

        /// <summary>The value of the key, or defaultValue when the dictionary is null or lacks the key.</summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            return dictionary != null && key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>Adds the items that the collection does not hold yet, in their order.</summary>
        public static void AddRangeUnique<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                if (!collection.Contains(item))
                {
                    collection.Add(item);
                }
            }
        }

        /// <summary>The message of the exception that caused the others: the innermost one's.</summary>
        public static string ExtractMessage(this Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception.Message;
        }

        /// <summary>
        /// The message of an exception written out as text ("System.ArgumentException: message ---&gt; ...
        /// at ..." as a service's Message gives it): the message of its first line; other text as it is.
        /// </summary>
        public static string ExtractExceptionMessage(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var match = Regex.Match(text, @"^\s*(?:[\w`]+\.)*\w*Exception:\s*(?<message>[^\r\n]*?)(?:\s*--->.*)?\s*$", RegexOptions.Multiline);
            return match.Success ? match.Groups["message"].Value : text;
        }

        /// <summary>
        /// Runs an asynchronous call (execute, whose completion event subscribe attaches the handler to)
        /// until it completes without error or it has been tried attempts times, then hands the last
        /// completion to completed. The handler is taken off the client's event eventName at the end.
        /// </summary>
        public static void ExecuteAsyncRepeatedly<TArgs>(this object client, Action execute, Action<EventHandler<TArgs>> subscribe,
            EventHandler<TArgs> completed, string eventName, int attempts) where TArgs : AsyncCompletedEventArgs
        {
            int remaining = Math.Max(1, attempts);
            EventHandler<TArgs> handler = null;
            handler = delegate(object sender, TArgs e)
            {
                remaining--;
                if (e.Error != null && !e.Cancelled && remaining > 0)
                {
                    execute();
                    return;
                }
                var eventInfo = client.GetType().GetEvent(eventName);
                if (eventInfo != null)
                {
                    eventInfo.RemoveEventHandler(client, handler);
                }
                if (completed != null)
                {
                    completed(sender, e);
                }
            };
            subscribe(handler);
            execute();
        }
    }
}
