/*
 * Creates sequential GUIDs through RT.Comb, which places a UTC timestamp where PostgreSQL ordering
 * sorts later GUIDs after earlier ones. The static constructor builds a single shared provider.
 */
using System;
using RT.Comb;

namespace Peltevel.Data
{
    public static class SeqGuid
    {
        private static readonly ICombProvider SqlNoRepeatCombs;

        public static Guid Create()
        {
            return SqlNoRepeatCombs.Create();
        }


        static SeqGuid()
        {
            SqlNoRepeatCombs = new PostgreSqlCombProvider(
                new UnixDateTimeStrategy(), new UtcNoRepeatTimestampProvider().GetTimestamp
                );
        }
    }
}
