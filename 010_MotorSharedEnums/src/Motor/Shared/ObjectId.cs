/*
 * Represents a 128-bit identifier as two signed 64-bit halves taken from a Guid's byte layout, and
 * converts back to a Guid, its string form and that string's UTF-8 bytes. The string and byte
 * forms are built lazily and cached in the struct, and the High and Low setters clear that cache
 * so it never outlives a change. Equality, hashing and ordering use only the two halves, and
 * protobuf serializes just those two fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Motor.Shared
{
    [ProtoContract]
    [System.ComponentModel.TypeConverter(typeof(ObjectIdTypeConverter))]
    public struct ObjectId : IComparable<ObjectId>
    {
        /// <summary>
        /// Low holds Guid bytes 0 to 7 and High holds bytes 8 to 15, each read little-endian, so
        /// bytes 7 and 15 are the most significant of their halves.
        /// </summary>
        private long _high, _low;
        private string _stringValue;
        /// <summary>
        /// Holds the UTF-8 bytes of the cached string, not the 16 raw Guid bytes.
        /// </summary>
        private byte[] _blobValue;
        /// <summary>
        /// Set only on Empty; struct copies of Empty carry the flag too, so their setters throw as
        /// well.
        /// </summary>
        private bool _readOnly;

        public ObjectId(long high, long low)
        {
            _high = high;
            _low = low;
            _stringValue = null;
            _blobValue = null;
            _readOnly = false;
        }

        public ObjectId(Guid guid)
        {
            ToHighLow(guid, out _high, out _low);
            _stringValue = null;
            _blobValue = null;
            _readOnly = false;
        }

        /// <summary>
        /// The bytes must be the UTF-8 text of a Guid string, not its 16 raw bytes, or the Guid
        /// constructor throws. Unlike Parse, the text is not kept, so ToString returns the
        /// normalized lowercase form.
        /// </summary>
        public ObjectId(byte[] bytes) : this(new Guid(Encoding.UTF8.GetString(bytes)))
        {

        }

        [ProtoMember(1)]
        public long High
        {
            get { return _high; }
            set
            {
                if (_readOnly)
                    throw new InvalidOperationException();
                _high = value;
                _stringValue = null;
                _blobValue = null;
            }
        }
        [ProtoMember(2)]
        public long Low
        {
            get { return _low; }
            set
            {
                if (_readOnly)
                    throw new InvalidOperationException();
                _low = value;
                _stringValue = null;
                _blobValue = null;
            }
        }

        public static ObjectId NewObjectId()
        {
            long high, low;
            ToHighLow(Guid.NewGuid(), out high, out low);
            return new ObjectId(high, low);
        }

        public static ObjectId Parse(string value)
        {
            // Keeps the caller's text verbatim as the cached string, so ToString echoes it, for
            // example in uppercase or with braces, rather than the normalized form.
            return new ObjectId(new Guid(value))
            {
                _stringValue = value,
                _blobValue = Encoding.UTF8.GetBytes(value)
            };
        }

        public static readonly ObjectIdComparer Comparer = new ObjectIdComparer();
        /// <summary>
        /// Both halves are zero, so Empty equals any default ObjectId.
        /// </summary>
        public static readonly ObjectId Empty = new ObjectId { _readOnly = true };

        public sealed class ObjectIdComparer : IEqualityComparer<ObjectId>, IComparer<ObjectId>
        {
            public bool Equals(ObjectId x, ObjectId y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(ObjectId obj)
            {
                return obj.GetHashCode();
            }

            public int Compare(ObjectId x, ObjectId y)
            {
                // Compares the signed halves with High first, so an id whose High has its top bit
                // set sorts before every id whose High has that bit clear.
                if (x.High > y.High)
                    return 1;
                else if (x.High < y.High)
                    return -1;
                else if (x.Low > y.Low)
                    return 1;
                else if (x.Low < y.Low)
                    return -1;
                else
                    return 0;
            }
        }

        public static bool operator ==(ObjectId x, ObjectId y)
        {
            return x.Equals(y);
        }
        public static bool operator !=(ObjectId x, ObjectId y)
        {
            return !(x == y);
        }

        public static explicit operator Guid(ObjectId id)
        {
            return id.ToGuid();
        }
        public static explicit operator ObjectId(Guid guid)
        {
            return new ObjectId(guid);
        }

        public int CompareTo(ObjectId other)
        {
            return Comparer.Compare(this, other);
        }
        public bool Equals(ObjectId other)
        {
            // Ignores the caches and the read-only flag, so a parsed id equals one built from the
            // same Guid.
            return _low == other.Low && _high == other.High;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            return obj is ObjectId && Equals((ObjectId)obj);
        }
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this computes (Low hash * 397) ^ High
            // hash.
            return Low.GetHashCode() * 397 ^ High.GetHashCode();
        }

        public override string ToString()
        {
            InitStringAndBlob();
            return _stringValue;
        }
        public byte[] GetBytes()
        {
            InitStringAndBlob();
            return _blobValue;
        }
        private static void ToHighLow(Guid guid, out long high, out long low)
        {
            byte[] guidArr = guid.ToByteArray();
            long result = 0;
            // Each step shifts in one byte, so guidArr[7] ends in the top byte and guidArr[0] in
            // the bottom, which is a little-endian read.
            for (int i = 7; i >= 0; i--)
                result = (result << 8) | (guidArr[i]);
            low = result;

            result = 0;
            for (int i = 15; i >= 8; i--)
                result = (result << 8) | (guidArr[i]);
            high = result;
        }
        private void InitStringAndBlob()
        {
            // Rebuilding only when the string is missing relies on the setters clearing both
            // caches together.
            if (String.IsNullOrEmpty(_stringValue))
            {
                _stringValue = ToGuid().ToString();
                _blobValue = Encoding.UTF8.GetBytes(_stringValue);
            }
        }
        private Guid ToGuid()
        {
            // Splits the halves back into 32-bit words. Together with ToHighLow this restores the
            // 16 Guid bytes in order: bytes 0 to 3 become the int, bytes 4 to 7 the two shorts,
            // and bytes 8 to 15 the eight trailing bytes.
            var hhi = (uint)(_low >> 32);
            var hlo = (uint)_low;
            var lhi = (uint)(_high >> 32);
            var llo = (uint)_high;

            return new Guid((int)hlo, (short)hhi, (short)(hhi >> 16), (byte)llo, (byte)(llo >> 8), (byte)(llo >> 16), (byte)(llo >> 24), (byte)lhi, (byte)(lhi >> 8), (byte)(lhi >> 16), (byte)(lhi >> 24));
        }
    }
}
