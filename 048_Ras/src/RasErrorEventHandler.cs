using System.Linq;

namespace Ras
{
    /// <summary>
    /// Represents a method that will handle an error from RAS API calls.
    /// </summary>
    public delegate void RasErrorEventHandler(object sender, RasErrorEventArgs e);
}
