/*
 * Wraps the list of clan bosses.
 */
using System.Collections.Generic;

namespace Motor.Model.Settings
{
    public class ClanBossSettings
    {
        public List<ClanBoss> Bosses { get; set; }
    }
}
