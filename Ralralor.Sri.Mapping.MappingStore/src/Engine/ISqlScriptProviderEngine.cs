using System;
using System.Collections.Generic;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Provides the SQL scripts that create and upgrade a mapping store
    /// </summary>
    public interface ISqlScriptProviderEngine
    {
        /// <summary>
        /// Returns upgrade statements from the specified <paramref name="version"/>
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>an enumerable of statements</returns>
        IEnumerable<string> GetUpgradeSqlStatements(Version version);

        /// <summary>
        /// Gets the current common upgrade statements.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>this version upgrade for common capabilities statements</returns>
        IEnumerable<string> GetUpgradeSqlStatementsCommon(Version version);

        /// <summary>
        /// Gets the available versions after <paramref name="startVersion"/> up to <paramref name="endVersion"/>.
        /// </summary>
        /// <param name="startVersion">The start version.</param>
        /// <param name="endVersion">The end version.</param>
        /// <returns>an enumerable of versions</returns>
        IEnumerable<Version> GetAvailableVersions(Version startVersion, Version endVersion);

        /// <summary>
        /// Gets the create SQL statements.
        /// </summary>
        /// <returns>an enumerable of SQL statements</returns>
        IEnumerable<string> GetSqlStatements();
    }
}
