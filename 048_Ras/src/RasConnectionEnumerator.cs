/*
 * Lists the active RAS connections by calling RasEnumConnections into a RASCONN array and wrapping
 * each filled entry in a RasConnection. The array starts with one slot. When the call fails with
 * error code 603, the loop tries again, up to ten attempts, sizing the array from the count the
 * failed call wrote back. Any other RasException is logged and rethrown.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using log4net;

namespace Ras
{
    public sealed class RasConnectionEnumerator
    {
        private const int AttemptCount = 10;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private RasConnectionEnumerator()
        {
        }

        public static RasConnection[] GetConnections()
        {
            var connections = new RasConnection[0];
            int count = 1;
            int i = 0;
            while (i++ < AttemptCount)
            {
                try
                {
                    var lpRasConn = new RASCONN[count];
                    // lpcb is the buffer size in bytes, for example two entries give twice the
                    // marshaled RASCONN size.
                    int lpcb = Marshal.SizeOf(typeof(RASCONN)) * count;
                    for (int f = 0; f < lpRasConn.Length; f++)
                    {
                        // Every entry gets its struct size before the call, not only the first.
                        lpRasConn[f].dwSize = Marshal.SizeOf(typeof(RASCONN));
                    }
                    RasAPI.RasCheck(RasAPI.RasEnumConnections(lpRasConn, ref lpcb, out count));
                    if (count > 0)
                    {
                        connections = new RasConnection[count];
                        for (int w = 0; w < count; w++)
                        {
                            connections[w] = new RasConnection(lpRasConn[w]);
                        }
                    }
                    // With zero connections, the empty array created at the start is returned.
                    return connections;
                }
                catch (RasException re)
                {
                    if (re.ErrorCode == 603)
                    {
                        continue;
                    }
                    log.ErrorFormat("Ошибка получения числа соединений: {0}, Код ошибки: {1}", re.Message,
                        re.ErrorCode);
                    throw;
                }
            }
            // Once all ten attempts have hit code 603, null is returned instead of an array.
            log.Error("Не удалось определить колличество соединений");
            return null;
        }
    }
}
