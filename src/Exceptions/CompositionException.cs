/*
 * Reports a composition failure, holding an exception type name, its message and a custom message
 * as strings. Wrapping copies just these from the caught exception and from one level of its inner
 * exception.
 */
using System;

namespace SymeVan.Plugin.Framework.Exceptions
{
    public class CompositionException : Exception
    {
        public string CustomMessage { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Message and InnerException hide the Exception members of the same names; the base ones
        /// keep their defaults, as no constructor passes values to the base class.
        /// </summary>
        public String Message { get; set; }

        public CompositionException InnerException { get; set; }

        public CompositionException(Exception ex)
        {
            Type = ex.GetType().FullName;
            Message = ex.Message;
            if (ex.InnerException != null)
            {
                InnerException = new CompositionException()
                {
                    Type = ex.InnerException.GetType().FullName,
                    Message = ex.InnerException.Message
                };
            }
        }

        public CompositionException(Exception ex,
                                    string customMessage)
            : this(ex)
        {
            CustomMessage = customMessage;
        }

        /// <summary>
        /// CustomMessage becomes empty here, while the wrapping constructor without a custom
        /// message leaves it null.
        /// </summary>
        public CompositionException(string type,
                                    string message)
            : this(type, message, String.Empty)
        {
        }

        public CompositionException(string type,
                                    string message,
                                    string customMessage)
        {
            CustomMessage = customMessage;
            Type = type;
            Message = message;
        }

        public CompositionException(string customMessage)
            : this("CompositionException", String.Empty, customMessage)
        {
        }

        /// <summary>
        /// Builds the one-level inner copy.
        /// </summary>
        CompositionException() { }
    }
}
