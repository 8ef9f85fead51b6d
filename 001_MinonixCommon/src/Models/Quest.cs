/*
 * Quest record implementing IQuest; Campaign builds its Quests list by passing each source quest
 * through the copying constructor, which takes all six properties.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Quest : IQuest
    {
        public Quest() { }

        public Quest(IQuest quest)
        {
            Id = quest.Id;
            Identifier = quest.Identifier;
            Name = quest.Name;
            Description = quest.Description;
            Order = quest.Order;
            IsSpecial = quest.IsSpecial;
        }

        public int Id { get; set; }

        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public bool IsSpecial { get; set; }
    }
}
