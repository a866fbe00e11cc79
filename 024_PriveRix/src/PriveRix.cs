/*
 * Defines contracts for turning a string into a request object and a reply object back into a
 * string, with an exception type for failed conversions.
 */
namespace PriveRix
{
    using System;

    public interface IRequestConvertor
    {
        /// <summary>
        /// Overloaded by parameter type only; the reply overload below runs the opposite direction,
        /// from reply to string.
        /// </summary>
        IRequest Convert(string request);

        string Convert(IReply reply);

        string Name
        {
            get;
        }
    }

    public interface IRequest
    {
        bool Synchronous
        {
            get;
        }

        object Content
        {
            get;
        }
    }

    public interface IReply
    {
        object Content
        {
            get;
        }
    }

    public class ConversionException : System.ApplicationException
    {

        public ConversionException() : base() { }
        public ConversionException(String message) : base(message) { }
        public ConversionException(String message, Exception innerException) : base(message, innerException) { }
        
    }
}
