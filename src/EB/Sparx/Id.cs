namespace EB.Sparx
{
    /// <summary>
    /// A user or object id as the server sends it (a number or a string); two ids are equal when
    /// their text is.
    /// </summary>
    public struct Id
    {
        public static readonly Id Null = new Id(null);

        private readonly string _value;

        public Id(object value)
        {
            _value = value == null ? null : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool operator ==(Id a, Id b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(Id a, Id b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Id && (Id)obj == this;
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value ?? string.Empty;
        }
    }
}
