/*
 * Acts as a payment server that does nothing: it reports itself available and accepts any
 * initialization, but every request, buffered or synchronous, fails with
 * UnsupportedRequestException.
 */
using PriveRix;
using IxteFen;
using System.Xml;
using NordeZa;

namespace EmptyPaymentServerAdapter
{
    public class EmptyPaymentServerAdapter:IPaymentServer
    {
        #region IPaymentServer Members

        public void BufferedCastRequest(IRequest request)
        {
            throw new UnsupportedRequestException("Пустой адаптер платежной системы не поддерживает отправку запросов");
        }

        public event VoidHandler BufferStateChanged;

        /// <summary>
        /// Returns true even though every request throws, so callers that check availability first
        /// still reach the exception.
        /// </summary>
        public bool Available
        {
            get { return true; }
        }

        public IReply CastRequest(IRequest request)
        {
            throw new UnsupportedRequestException("Пустой адаптер платежной системы не поддерживает отправку запросов");
        }

        /// <summary>
        /// Reads neither argument, so any configuration node is accepted, null included.
        /// </summary>
        public void Initialize(XmlNode node, INetworkIndicator networkIndicator)
        {
            
        }
        #endregion
    }
}
