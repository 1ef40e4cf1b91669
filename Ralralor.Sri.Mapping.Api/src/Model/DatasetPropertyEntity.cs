namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The properties of a dataset, stored under the dataset's entity id
    /// </summary>
    public class DatasetPropertyEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatasetPropertyEntity"/> class.
        /// </summary>
        public DatasetPropertyEntity()
            : base(EntityType.DatasetProperty)
        {
        }
    }
}
