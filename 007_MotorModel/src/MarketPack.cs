/*
 * Abstract base for shop packs that carries an id and a market type. CommonPack adds a price, a
 * payment tag and a list of items.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public abstract class MarketPack
    {
        public int Id { get; set; }
        public MarketType MarketType { get; set; }
    }

    public class CommonPack : MarketPack
    {
        public Price Price { get; set; }
        public PaymentTagType Tag { get; set; }
        public List<GameItem> Items { get; set; }
    }
}
