namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// Where the descriptions of the values of a dataset column come from
    /// </summary>
    public class ColumnDescriptionSourceEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnDescriptionSourceEntity"/> class.
        /// </summary>
        public ColumnDescriptionSourceEntity()
            : base(EntityType.ColumnDescriptionSource)
        {
        }

        /// <summary>Gets or sets the table holding the descriptions.</summary>
        public string DescriptionTable { get; set; }

        /// <summary>Gets or sets the field of that table holding the column's values.</summary>
        public string RelatedField { get; set; }

        /// <summary>Gets or sets the field of that table holding the descriptions.</summary>
        public string DescriptionField { get; set; }
    }
}
