// Stand-in support, not part of the terminal: the cable of a device stand-in, which a person pulls or
// plugs back by appending "unplug" or "plug" to "<device>.input" (stubs/DeviceFiles).
namespace DeviceFiles
{
    public class DeviceLink
    {
        private readonly DeviceInput input;
        private bool plugged = true;

        public DeviceLink(string device)
        {
            input = new DeviceInput(device);
        }

        /// <summary>Takes the lines appended since the last call in; true while the cable is in.</summary>
        public bool Plugged
        {
            get
            {
                foreach (string line in input.ReadNew())
                {
                    if (line == "unplug")
                        plugged = false;
                    else if (line == "plug")
                        plugged = true;
                }
                return plugged;
            }
        }
    }
}
