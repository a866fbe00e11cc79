/*
 * Holds a serialized message without changing it: Convertor passes in the bytes and a synchronous
 * flag, and the getters return them as given, with Content typed as object.
 */
namespace SydeVia.MobilePayment.RequestConvertor
{
    public class Request : PriveRix.IRequest
    {
        private byte[] content;
        /// <summary>
        /// Convertor sets this to true for payment checks and false for payment creation.
        /// </summary>
        private bool synchronous;

        public Request (byte[] content, bool synchronous)
        {
            this.content = content;
            this.synchronous = synchronous;
        }

        public object Content
        {
            get
            {
                return this.content;
            }
        }

        public bool Synchronous
        {
            get
            {
                return this.synchronous;
            }
        }
    }
}
