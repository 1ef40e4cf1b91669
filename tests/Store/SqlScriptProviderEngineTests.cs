/*
 * Checks that the shipped MySQL scripts match the store the fixture built from them, and that no
 * upgrade scripts come with them. Object names are taken from each CREATE TABLE, VIEW or PROCEDURE
 * statement. They are compared, lower-cased and sorted, with the tables, views and routines that
 * information_schema lists for the store's database.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Xunit;

namespace Tests.Store
{
    public class SqlScriptProviderEngineTests : IClassFixture<StoreFixture>
    {
        private readonly StoreFixture _store;

        public SqlScriptProviderEngineTests(StoreFixture store)
        {
            this._store = store;
        }

        [Fact]
        public void ShippedSqlMakesAStoreWithEveryTableAndNoUpgrades()
        {
            var engine = new SqlScriptProviderEngine("mysql", new ResourceDataLocationFactory());
            // The pattern skips leading space, an optional OR REPLACE or IF NOT EXISTS, and an
            // opening backtick, so "CREATE TABLE IF NOT EXISTS `ARTEFACT`" yields "artefact";
            // statements that do not match, such as inserts, drop out.
            var created = engine.GetSqlStatements()
                .Select(s => Regex.Match(s, @"^\s*CREATE\s+(?:OR\s+REPLACE\s+)?(?:TABLE|VIEW|PROCEDURE)\s+(?:IF\s+NOT\s+EXISTS\s+)?`?(\w+)", RegexOptions.IgnoreCase))
                .Where(m => m.Success).Select(m => m.Groups[1].Value.ToLowerInvariant()).OrderBy(n => n).ToList();
            var found = this._store.Database.Query<string>(
                "SELECT LOWER(TABLE_NAME) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @s UNION ALL SELECT LOWER(ROUTINE_NAME) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = @s",
                new { s = this._store.StoreId }).OrderBy(n => n).ToList();

            Assert.Contains("artefact", created);
            Assert.Contains("insert_local_code", created);
            // Exact list equality also fails if a script creates an object twice or the store
            // holds an object the scripts do not name.
            Assert.Equal(created, found);
            Assert.Equal("6.0", this._store.Database.Query<string>("SELECT VERSION FROM DB_VERSION").Single());

            // The range 0.0 to 99.0 is meant to cover any version, so the empty result means no
            // upgrade version is offered; ToList below forces enumeration so the missing 6.1
            // script raises FileNotFoundException inside Assert.Throws.
            Assert.Empty(engine.GetAvailableVersions(new Version(0, 0), new Version(99, 0)));
            Assert.Empty(engine.GetUpgradeSqlStatementsCommon(new Version(6, 1)));
            Assert.Throws<FileNotFoundException>(() => engine.GetUpgradeSqlStatements(new Version(6, 1)).ToList());
        }
    }
}
