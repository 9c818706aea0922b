/*
 * Contract for raising and forwarding debug messages to DebugMessageEvent subscribers.
 */
using System;

namespace Fenbevel
{
    public interface IDebug
    {
        event Action<DebugMessageParam> DebugMessageEvent;
        void OnDebugMessageEvent(DebugMessageParam param);
        void SendDebugMessage(DebugMessageParam param);
    }
}
