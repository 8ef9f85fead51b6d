/*
 * Holds one variant of a personal pack: a disabled flag, price, old-price factor, expiration span
 * and items.
 */
using System;
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    public class PersonalSegment
    {
        public int Id { get; set; }
        public bool Disabled { get; set; }
        public Price Price { get; set; }
        public int OldPriceFactor { get; set; }
        public TimeSpan Expiration { get; set; }
        public List<GameItem> Items { get; set; }
    }
}
