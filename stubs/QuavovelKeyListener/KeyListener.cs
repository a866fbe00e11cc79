// Stand-in for QuavovelKeyListener.exe, the program that the service starts beside itself and that
// is not in the tree: it only runs until the service stops it.
using System.Threading;

namespace QuavovelKeyListener
{
    public static class KeyListener
    {
        public static void Main()
        {
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
