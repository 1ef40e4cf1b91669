using Ralralor.Sri.Utils.Sql;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Org.Sdmxsource.Sdmx.Api.Util;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// This class provides the SQL scripts from the resources
	/// </summary>
	public class SqlScriptProviderEngine : ISqlScriptProviderEngine
	{
		#region Fields

		private readonly string _databaseType;
		private readonly string _upgradeNamespace;
		private readonly ResourceDataLocationFactory _resourceDataLocationFactory;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlScriptProviderEngine"/> class.
		/// </summary>
		/// <param name="databaseType">
		/// Type of the database.
		/// Which can be SQLServer or MySQL or x where x will be [resource_namespace].x[.txt]. The upgrades should be in namespace x._2_0
		/// e.g. Mapping.Manager._2_0 or if not in an assembly the folder _2_0 in the same folder as resource_namespace x
		/// </param>
		/// <param name="resourceDataLocationFactory">The resource data location factory.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="databaseType" /> is <see langword="null" />
		///  or
		///  <paramref name="resourceDataLocationFactory" /> is <see langword="null" />
		///  </exception>
		public SqlScriptProviderEngine(string databaseType, ResourceDataLocationFactory resourceDataLocationFactory)
		{
			if (databaseType == null)
			{
				throw new ArgumentNullException("databaseType");
			}

			if (resourceDataLocationFactory == null)
			{
				throw new ArgumentNullException("resourceDataLocationFactory");
			}

			_databaseType = databaseType;
			_resourceDataLocationFactory = resourceDataLocationFactory;
			_upgradeNamespace = "upgrades";
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Returns upgrade statements from the specified <paramref name="version"/>
		/// </summary>
		/// <param name="version">The version.</param>
		/// <returns>an enumerable of statements</returns>
		/// <exception cref="System.ArgumentNullException">version is null</exception>
		public IEnumerable<string> GetUpgradeSqlStatements(Version version)
		{
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}

			var versionString = version.ToString(2);
			var safeVersion = versionString.Replace(".", "._");

			string resourcePath = string.Format(CultureInfo.InvariantCulture, "{0}._{1}.{2}_to_v{3}.sql", _upgradeNamespace, safeVersion, _databaseType, versionString);
			string resourceFolder = string.Format(CultureInfo.InvariantCulture, "{0}._{1}.{2}", _upgradeNamespace, safeVersion, _databaseType);
			if (_resourceDataLocationFactory.Exists(resourceFolder))
			{
				foreach (string statement in ReadLinesFromFolder(resourceFolder).SplitStatements())
				{
					yield return statement;
				}
			}

			foreach (string statement in ReadLines(resourcePath).SplitStatements())
			{
				yield return statement;
			}
		}

		/// <summary>
		/// Gets the current common upgrade statements.
		/// </summary>
		/// <param name="version">The version.</param>
		/// <returns>this version upgrade for common capabilities statements</returns>
		/// <exception cref="System.ArgumentNullException">version is null</exception>
		public IEnumerable<string> GetUpgradeSqlStatementsCommon(Version version)
		{
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}

			var versionString = version.ToString(2);
			var safeVersion = versionString.Replace(".", "._");

			string resourcePath = string.Format(
				CultureInfo.InvariantCulture, "{0}._{1}.common_to_v{2}.sql", _upgradeNamespace, safeVersion, versionString);
			string resourceFolder = string.Format(CultureInfo.InvariantCulture, "{0}._{1}.common", _upgradeNamespace, safeVersion);
			if (_resourceDataLocationFactory.Exists(resourceFolder))
			{
				foreach (string statement in ReadLinesFromFolder(resourceFolder).SplitStatements())
				{
					yield return statement;
				}
			}

			if (_resourceDataLocationFactory.Exists(resourcePath))
			{
				foreach (string statement in ReadLines(resourcePath).SplitStatements())
				{
					yield return statement;
				}
			}
		}

		/// <summary>
		/// Gets the available version.
		/// </summary>
		/// <param name="startVersion">The start version.</param>
		/// <param name="endVersion">The end version.</param>
		/// <returns>an enumerable of versions</returns>
		/// <exception cref="System.ArgumentNullException">
		/// startVersion
		///  or
		///  endVersion
		///  is null
		///  </exception>
		public IEnumerable<Version> GetAvailableVersions(Version startVersion, Version endVersion)
		{
			if (startVersion == null)
			{
				throw new ArgumentNullException("startVersion");
			}

			if (endVersion == null)
			{
				throw new ArgumentNullException("endVersion");
			}

			return GetUnsortedAvailableVersion()
				.Where((version) => startVersion < version && endVersion >= version)
				.OrderBy((version) => version);
		}

		/// <summary>
		/// Gets the create SQL statements.
		/// </summary>
		/// <returns>an enumerable of SQL statements</returns>
		public IEnumerable<string> GetSqlStatements()
		{
			return ReadLinesFromFolder(_databaseType)
			.SplitStatements()
			.Concat(ReadLines("sql_insert_enums.sql").SplitStatements()).Concat(ReadLines("version.sql").SplitStatements());
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads a resource line by line
		/// </summary>
		/// <param name="resourcePath">
		/// The resource path.
		/// </param>
		/// <returns>
		/// an enumerable from the matching lines
		/// </returns>
		private IEnumerable<string> ReadLines(string resourcePath)
		{
			using (var location = _resourceDataLocationFactory.GetDataLocation(resourcePath))
			{
				using (var stream = location.InputStream)
				{
					foreach (string line in stream.ReadLines())
					{
						yield return line;
					}
				}
			}
		}

		/// <summary>
		/// Reads a resource line by line
		/// </summary>
		/// <param name="resourcePath">
		/// The resource path.
		/// </param>
		/// <returns>
		/// an enumerable from the matching lines
		/// </returns>
		private IEnumerable<string> ReadLinesFromFolder(string resourcePath)
		{
			foreach (var readableDataLocation in _resourceDataLocationFactory.GetDataLocations(resourcePath))
			{
				using (readableDataLocation)
				{
					using (var stream = readableDataLocation.InputStream)
					{
						foreach (string line in stream.ReadLines())
						{
							yield return line;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the available version unsorted.
		/// </summary>
		/// <returns >
		/// all versions
		/// </returns>
		private IEnumerable<Version> GetUnsortedAvailableVersion()
		{
			Regex extractVersion = new Regex("^" + _upgradeNamespace + @"\._(?<version>[0-9_\.]+)\." + _databaseType + ".*$", RegexOptions.IgnoreCase);
			return _resourceDataLocationFactory.GetAvailableResources(_upgradeNamespace)
					.Select((name) => extractVersion.Match(name))
					.Where((match) => match.Success)
					.Select((match) => match.Groups["version"].Value.Replace("_", string.Empty))
					.Select((versionString) => new Version(versionString))
					.Distinct();
		}

		#endregion
	}
}
