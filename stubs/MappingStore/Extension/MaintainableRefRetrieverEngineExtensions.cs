// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the structures a user may access.
namespace Ralralor.Sri.MappingStore.Store.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Ralralor.Sri.MappingStore.Store.Engine;

    public static class MaintainableRefRetrieverEngineExtensions
    {
        public static IDictionary<long, string> RetrievesUrnMapForUser(this MaintainableRefRetrieverEngine engine, SdmxStructureType structureType, long userId)
        {
            string sql;
            switch (structureType.EnumType)
            {
                case SdmxStructureEnumType.Dataflow:
                    sql = "SELECT DF_ID FROM DATAFLOW_USER WHERE USER_ID = @userId";
                    break;
                case SdmxStructureEnumType.Category:
                    sql = "SELECT CAT_ID FROM CATEGORY_USER WHERE USER_ID = @userId";
                    break;
                default:
                    throw new NotSupportedException("No user permissions on " + structureType);
            }

            var allowed = new HashSet<long>(engine.Database.Query<long>(sql, new { userId }));
            return engine.RetrievesUrnMap(structureType).Where(pair => allowed.Contains(pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
