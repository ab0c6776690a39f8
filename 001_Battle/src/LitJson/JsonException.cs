/*
 * Defines the exception raised for malformed JSON input: the internal constructors build a message
 * naming the offending parser token or character, while the public ones take a caller's own
 * message, and each form can wrap an inner exception.
 */
using System;

namespace LitJson {
    public class JsonException : ApplicationException {
        public JsonException() : base() {
        }

        internal JsonException(ParserToken _token)
            : base(string.Format(
                       "Invalid token '{0}' in input string", _token)) {
        }

        internal JsonException(ParserToken _token,
                               Exception inner_exception)
            : base(string.Format(
                       "Invalid token '{0}' in input string", _token),
                   inner_exception) {
        }

        /// <summary>
        /// The character arrives as an int code and is cast to char only to format the message
        /// text.
        /// </summary>
        internal JsonException(int c)
            : base(string.Format(
                       "Invalid character '{0}' in input string", (char) c)) {
        }

        internal JsonException(int c, Exception inner_exception)
            : base(string.Format(
                       "Invalid character '{0}' in input string", (char) c),
                   inner_exception) {
        }

        public JsonException(string message)
            : base(message) {
        }

        public JsonException(string message, Exception inner_exception)
            : base(message, inner_exception) {
        }
    }
}
