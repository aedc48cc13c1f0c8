// Stand-in for the Ixberex framework (in-house): BigInteger, a class around System.Numerics.BigInteger.
using System.Globalization;

namespace Ixberex
{
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        // Equal values are equal; null equals only null.
        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var other = obj as BigInteger;
            return !ReferenceEquals(other, null) && other.m_Value == m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
