// Stand-in for the outside SDMX object model (Org.Sdmxsource): a true/false/unset value.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    public enum TertiaryBoolEnumType
    {
        Unset = 0,
        True,
        False
    }

    public sealed class TertiaryBool
    {
        private static readonly TertiaryBool TrueValue = new TertiaryBool(TertiaryBoolEnumType.True);

        private static readonly TertiaryBool FalseValue = new TertiaryBool(TertiaryBoolEnumType.False);

        private static readonly TertiaryBool UnsetValue = new TertiaryBool(TertiaryBoolEnumType.Unset);

        private TertiaryBool(TertiaryBoolEnumType enumType)
        {
            this.EnumType = enumType;
        }

        public TertiaryBoolEnumType EnumType { get; }

        public bool IsTrue
        {
            get
            {
                return this.EnumType == TertiaryBoolEnumType.True;
            }
        }

        public static TertiaryBool GetFromEnum(TertiaryBoolEnumType enumType)
        {
            switch (enumType)
            {
                case TertiaryBoolEnumType.True:
                    return TrueValue;
                case TertiaryBoolEnumType.False:
                    return FalseValue;
                default:
                    return UnsetValue;
            }
        }

        public static TertiaryBool ParseBoolean(bool? value)
        {
            return value.HasValue ? (value.Value ? TrueValue : FalseValue) : UnsetValue;
        }

        public override string ToString()
        {
            return this.EnumType.ToString();
        }
    }
}
