/*
 * Extends IDevice with a named device that takes a parameter string and exposes success and
 * failure events, each carrying a string.
 */
using System;
using QuavovelDeviceInterface;

namespace GaldaVia
{
    public interface ISimpleDevice : IDevice
    {
        void Execute(String parameters);
        String Name { get; }

        event SimpleDeviceResultHandler ExecutionSucceed;
        event SimpleDeviceResultHandler ExecutionFailed;
    }

    /// <summary>
    /// The sender argument lets one handler serve several devices.
    /// </summary>
    public delegate void SimpleDeviceResultHandler(ISimpleDevice sender, String result);
}
