// Stand-in for the package RT.Comb (time-ordered "comb" Guids), which is not served here. The Guid's
// leading part holds the timestamp in Unix milliseconds, so a later Guid compares greater; the
// ordering work is handed on to .NET's Guid.CreateVersion7.
using System;

namespace RT.Comb
{
    public interface ICombProvider
    {
        Guid Create();
    }

    public class UnixDateTimeStrategy
    {
    }

    public class PostgreSqlCombProvider : ICombProvider
    {
        private readonly Func<DateTime> timestampProvider;

        public PostgreSqlCombProvider(UnixDateTimeStrategy strategy, Func<DateTime> timestampProvider)
        {
            this.timestampProvider = timestampProvider;
        }

        public Guid Create() => Guid.CreateVersion7(new DateTimeOffset(timestampProvider(), TimeSpan.Zero));
    }

    /// <summary>
    /// Never returns a timestamp equal to or earlier than the last one it gave; such a one is moved
    /// on by a millisecond.
    /// </summary>
    public class UtcNoRepeatTimestampProvider
    {
        private readonly object gate = new();
        private DateTime last = DateTime.MinValue;

        public DateTime GetTimestamp()
        {
            lock (gate)
            {
                DateTime now = DateTime.UtcNow;
                now = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
                last = now > last ? now : last.AddMilliseconds(1);
                return last;
            }
        }
    }
}
