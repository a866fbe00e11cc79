/*
 * Gives Connector's rotating list of connections its own type, adding nothing to CircularList.
 */
namespace GprsConnector
{
    class ConnectionsList : CircularList
    {
        #region Constructors

        public ConnectionsList()
        {
        }
        #endregion
    }

}
