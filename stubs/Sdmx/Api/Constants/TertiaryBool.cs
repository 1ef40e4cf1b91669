// Stand-in for the outside SDMX object model (Org.Sdmxsource): a true/false/unset value.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    /// <summary>The values of a <see cref="TertiaryBool"/>.</summary>
    public enum TertiaryBoolEnumType
    {
        Unset = 0,
        True,
        False
    }

    /// <summary>A boolean that may be unset.</summary>
    public sealed class TertiaryBool
    {
        private static readonly TertiaryBool TrueValue = new TertiaryBool(TertiaryBoolEnumType.True);

        private static readonly TertiaryBool FalseValue = new TertiaryBool(TertiaryBoolEnumType.False);

        private static readonly TertiaryBool UnsetValue = new TertiaryBool(TertiaryBoolEnumType.Unset);

        private TertiaryBool(TertiaryBoolEnumType enumType)
        {
            this.EnumType = enumType;
        }

        /// <summary>Gets the enum value.</summary>
        public TertiaryBoolEnumType EnumType { get; }

        /// <summary>Gets a value indicating whether the value is true.</summary>
        public bool IsTrue
        {
            get
            {
                return this.EnumType == TertiaryBoolEnumType.True;
            }
        }

        /// <summary>Gets the instance of <paramref name="enumType"/>.</summary>
        /// <param name="enumType">The enum value.</param>
        /// <returns>The instance.</returns>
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

        /// <summary>Converts a nullable boolean; null gives unset.</summary>
        /// <param name="value">The value.</param>
        /// <returns>The instance.</returns>
        public static TertiaryBool ParseBoolean(bool? value)
        {
            return value.HasValue ? (value.Value ? TrueValue : FalseValue) : UnsetValue;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.EnumType.ToString();
        }
    }
}
