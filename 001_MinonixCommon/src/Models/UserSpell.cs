/*
 * Concrete IUserSpell whose copy constructor takes BaseId and Id from any other IUserSpell
 * implementation.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class UserSpell : IUserSpell
    {
        public UserSpell()
        {

        }

        public UserSpell(IUserSpell spell)
        {
            BaseId = spell.BaseId;
            Id = spell.Id;
        }

        public int BaseId { get; set; }

        public string Id { get; set; }
    }
}
