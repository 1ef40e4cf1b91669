using Ralralor.Sri.Mapping.Api.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Model.EntityMapObjects
{
    /// <summary>A dataset and its copy, with the copies of its columns, description sources and local codes.</summary>
    public class DataSetMapObject
    {
        /// <summary>Gets or sets the source dataset.</summary>
        public DatasetEntity SourceEntity { get; set; }

        /// <summary>Gets or sets the copy of the dataset.</summary>
        public DatasetEntity TargetEntity { get; set; }

        /// <summary>Gets the copies of the columns.</summary>
        public EntityMap<DataSetColumnEntity> ColumnMap { get; } = new EntityMap<DataSetColumnEntity>();

        /// <summary>Gets the copies of the column description sources.</summary>
        public EntityMap<ColumnDescriptionSourceEntity> DescriptionSourceMap { get; } = new EntityMap<ColumnDescriptionSourceEntity>();

        /// <summary>Gets the copies of the local codes.</summary>
        public EntityMap<LocalCodeEntity> LocalCodeMap { get; } = new EntityMap<LocalCodeEntity>();

        /// <summary>Points the output, from and to columns of a copied time pre-formatted entity, if any, at the copies of those columns.</summary>
        /// <param name="timePreFormatted">The copied time pre-formatted entity, or <c>null</c>.</param>
        public void MapColumns(TimePreFormattedEntity timePreFormatted)
        {
            if (timePreFormatted != null)
            {
                timePreFormatted.OutputColumn = this.ColumnMap.GetTargetEntity(timePreFormatted.OutputColumn);
                timePreFormatted.FromColumn = this.ColumnMap.GetTargetEntity(timePreFormatted.FromColumn);
                timePreFormatted.ToColumn = this.ColumnMap.GetTargetEntity(timePreFormatted.ToColumn);
            }
        }
    }
}
