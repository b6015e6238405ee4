/*
 * A one-shot delay: Start runs the action on the main thread once the time span has passed; Stop,
 * or a new Start, drops a run still pending.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class ScheduleTimer
    {
        private readonly TimeSpan timeSpan;
        private readonly Action action;
        private int generation;

        public ScheduleTimer(TimeSpan timeSpan, Action action)
        {
            this.timeSpan = timeSpan;
            this.action = action;
        }

        public void Start()
        {
            int started = ++generation;
            Device.StartTimer(timeSpan, () =>
            {
                if (started == generation)
                {
                    action();
                }
                return false;
            });
        }

        public void Stop()
        {
            generation++;
        }
    }
}
