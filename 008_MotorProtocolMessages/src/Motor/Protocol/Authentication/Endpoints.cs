/*
 * Holds eight Uri properties, grouped by blank lines into four, three and one. Each stays null
 * until it is assigned.
 */
namespace Motor.Protocol.Authentication
{
    using System;

    public class Endpoints
    {
        public Uri Authentication { get; set; }
        public Uri Frontend { get; set; }
        public Uri Chat { get; set; }
        public Uri Statistics { get; set; }

        public Uri Assets { get; set; }
        public Uri Localization { get; set; }
        public Uri DesignModel { get; set; }

        public Uri AppUrl { get; set; }
    }
}
