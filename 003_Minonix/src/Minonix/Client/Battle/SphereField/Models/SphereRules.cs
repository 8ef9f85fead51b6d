/*
 * Inspector-set blow settings kept in private serialized fields and exposed only through read-only
 * getters: a radius, horizontal and vertical flags, and the two counts BlowRandomWithSameId and
 * BlowRandom.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField.Models
{
    [Serializable]
    public class SphereRules
    {
        [SerializeField]
        private int _blowRadius;

        [SerializeField]
        private bool _blowHorizontal;

        [SerializeField]
        private bool _blowVertical;

        [SerializeField]
        private int _blowRandomSameId;

        [SerializeField]
        private int _blowRandom;

        public int BlowRadius
        {
            get { return _blowRadius; }
        }

        public bool BlowHorizontal
        {
            get { return _blowHorizontal; }
        }

        public bool BlowVertical
        {
            get { return _blowVertical; }
        }

        public int BlowRandomWithSameId
        {
            get { return _blowRandomSameId; }
        }

        public int BlowRandom
        {
            get { return _blowRandom; }
        }
    }
}
