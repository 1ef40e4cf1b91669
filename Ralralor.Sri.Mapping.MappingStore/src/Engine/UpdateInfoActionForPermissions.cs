using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Creates the insert of a permission of an entity on a dataflow or a category
    /// </summary>
    public class UpdateInfoActionForPermissions
    {
        private readonly IEntityIdFromUrn _entityIdFromUrn;

        private readonly DatabaseInformationType _dataflowTable;

        private readonly DatabaseInformationType _categoryTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateInfoActionForPermissions"/> class.
        /// </summary>
        /// <param name="entityIdFromUrn">The finder of the keys of URNs.</param>
        /// <param name="dataflowTable">The table of the entity's dataflow permissions.</param>
        /// <param name="categoryTable">The table of the entity's category permissions.</param>
        public UpdateInfoActionForPermissions(IEntityIdFromUrn entityIdFromUrn, DatabaseInformationType dataflowTable, DatabaseInformationType categoryTable)
        {
            this._entityIdFromUrn = entityIdFromUrn;
            this._dataflowTable = dataflowTable;
            this._categoryTable = categoryTable;
        }

        /// <summary>
        /// Creates the insert of the permission on <paramref name="urn"/>.
        /// </summary>
        /// <param name="urn">The URN of a dataflow or a category.</param>
        /// <param name="parentId">The id of the entity given the permission.</param>
        /// <returns>The action.</returns>
        public UpdateInfoAction For(string urn, long parentId)
        {
            var isCategory = new StructureReferenceImpl(urn).TargetReference.EnumType == SdmxStructureEnumType.Category;
            return new UpdateInfoAction
            {
                SqlStatementType = SqlStatementType.Insert,
                DataInformationType = isCategory ? this._categoryTable : this._dataflowTable,
                PathAndValues = { { DataColumnInformation.ParentId, parentId }, { DataColumnInformation.PermissionId, this._entityIdFromUrn.GetEntityId(urn) } }
            };
        }
    }
}
