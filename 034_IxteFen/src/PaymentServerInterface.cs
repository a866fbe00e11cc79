using NordeZa;
using PriveRix;
using System.Xml;

namespace IxteFen
{
    ///<summary>Represents a method that takes void.</summary>
	public delegate void VoidHandler();

    /// <summary>
    /// IPaymentServer is the interface that a payment server component must
    /// implement to be used by the PaymentConnectorLib.
    /// </summary>
    public interface IPaymentServer
    {
        /// <summary>
        /// Initializes the PaymentServer with a XmlNode that contains the PaymentServer specific
        /// parameters.
        /// Throws a PaymentServerInitializationException when a configuration fail happens.
        /// </summary>
        void Initialize(XmlNode node, INetworkIndicator networkIndicator);

        /// <summary>
        /// Casts a request to be handled by the PaymentServer and returns a reply.
        /// </summary>
        IReply CastRequest(IRequest request);

        /// <summary>
        /// Casts a request to be buffered by the PaymentServer.
        /// </summary>
        void BufferedCastRequest(IRequest request);

        /// <summary>
        /// Event that occurs when the BufferState is changed.
        /// </summary>
		event VoidHandler BufferStateChanged;
        
        /// <summary>
        /// Gets a value indicating whether the PaymentServer is available.
        /// </summary>
        bool Available
        {
            // Get-only in the contract, so only the implementing payment server decides
            // availability. Code that holds an IPaymentServer can read this value but never set it
            // through this interface; adding a setter would force every implementation to accept
            // changes from outside.
            get;
        }
    }
}
