/*
 * Data holder for special quest progress: the current mission number and the first end date.
 */
using System;

namespace Minonix.Client.Common.Models
{
    public class SpecialQuestProgress
    {
        public SpecialQuestProgress()
        {
        
        }

        public Int32 CurrentMission { get; set; }
        public DateTime FirstEndDate { get; set; }

    }
}
