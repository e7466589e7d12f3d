// Not Unity API: the clock of the media stand-ins (particles, audio, animators, videos). Each
// playing item is ticked once a frame on FrameLoop.UpdateStep with the frame's scaled and unscaled
// time, until it reports itself done or is destroyed; FrameLoop.Reset drops them all.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface IMediaTicking
    {
        // Advances by this frame's time; false once there is nothing left to advance.
        bool Tick(float deltaTime, float unscaledDeltaTime);
    }

    internal static class MediaLoop
    {
        static readonly List<IMediaTicking> s_Items = new List<IMediaTicking>();

        static MediaLoop()
        {
            FrameLoop.UpdateStep += Step;
            FrameLoop.Resetting += s_Items.Clear;
        }

        public static void Add(IMediaTicking item)
        {
            if (!s_Items.Contains(item)) s_Items.Add(item);
        }

        static void Step()
        {
            foreach (IMediaTicking item in s_Items.ToArray())
            {
                bool keep;
                try { keep = !(item is Object o && o == null) && item.Tick(Time.deltaTime, Time.unscaledDeltaTime); }
                catch (Exception e) { Debug.LogException(e); keep = false; }
                if (!keep) s_Items.Remove(item);
            }
        }
    }
}
