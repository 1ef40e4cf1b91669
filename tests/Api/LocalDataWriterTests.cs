/*
 * Tests LocalDataWriter, which writes one JSON message holding start and end, the columns, the
 * rows, any extra properties and the errors, and LocalCodeWriter, which wraps it and turns each
 * row value into a local code of the matching column. The calls must come in order: StartMessage
 * once, then WriteProperty and WriteRow, then WriteErrors, after which no more rows are accepted;
 * a message can also be only a status. Output is parsed with JObject after the writer is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine.Streaming;
using Ralralor.Sri.Mapping.Api.Model;
using Xunit;

namespace Tests.Api
{
    public class LocalDataWriterTests
    {
        /// <summary>
        /// Ids 11 and 12 become the parentId of the codes written for FREQ and REF_AREA.
        /// </summary>
        private static readonly DataSetColumnEntity[] Columns =
        {
            new DataSetColumnEntity { EntityId = "11", Name = "FREQ" },
            new DataSetColumnEntity { EntityId = "12", Name = "REF_AREA" }
        };

        /// <summary>
        /// Only code "A" of FREQ has a description, so only that code gets a name; every other code
        /// is written with a null name.
        /// </summary>
        private static LocalCodeWriter CodeWriter(LocalDataWriter data)
        {
            var descriptions = new Dictionary<string, Dictionary<string, string>> { { "FREQ", new Dictionary<string, string> { { "A", "Annual" } } } };
            return new LocalCodeWriter(data, Columns, descriptions);
        }

        [Fact]
        public void LocalCodeWriterWritesRowsAsLocalCodesOfTheColumns()
        {
            var stream = new MemoryStream();
            using (var data = new LocalDataWriter(stream))
            {
                var writer = CodeWriter(data);
                // The names must match the writer's columns in the same order; start 0 and end 2
                // come out as the message's start and end.
                writer.StartMessage(new[] { "FREQ", "REF_AREA" }, 0, 2);
                // An extra property is written at the top level of the message, next to start and
                // end.
                writer.WriteProperty("count", 2);
                writer.WriteRow("A", "IT");
                writer.WriteRow("M", "FR");
                writer.WriteErrors(new[] { "row 3 is empty" });
            }

            var json = JObject.Parse(Encoding.UTF8.GetString(stream.ToArray()));
            Assert.Equal((0, 2, 2), ((int)json["start"], (int)json["end"], (int)json["count"]));
            Assert.Equal(new[] { "FREQ", "REF_AREA" }, json["columns"].Select(c => (string)c["name"]));
            var rows = (JArray)json["rows"];
            Assert.Equal(2, rows.Count);
            // Row "A","IT" gives code A of column 11 named "Annual" and code IT of column 12 with
            // no name; row "M","FR" gives M with no name, since M has no description.
            Assert.Equal(("11", "A", "Annual"), ((string)rows[0][0]["parentId"], (string)rows[0][0]["id"], (string)rows[0][0]["name"]));
            Assert.Equal(("12", "IT", null), ((string)rows[0][1]["parentId"], (string)rows[0][1]["id"], (string)rows[0][1]["name"]));
            Assert.Equal(("11", "M", null), ((string)rows[1][0]["parentId"], (string)rows[1][0]["id"], (string)rows[1][0]["name"]));
            // Errors are written as a plain string array after the rows.
            Assert.Equal("row 3 is empty", (string)json["errors"][0]);
        }

        [Fact]
        public void MessagesWithoutRowsAreWrittenAndClosed()
        {
            var errors = new MemoryStream();
            using (var data = new LocalDataWriter(errors))
            {
                data.StartMessage(new[] { "FREQ" }, 0, 0);
                // A message with start 0 and end 0 and no rows is still closed properly and keeps
                // its errors.
                data.WriteErrors(new[] { "no rows" });
            }

            Assert.Equal("no rows", (string)JObject.Parse(Encoding.UTF8.GetString(errors.ToArray()))["errors"][0]);
            var status = new MemoryStream();
            using (var data = new LocalDataWriter(status))
            {
                // A status-only message writes its text under "Message", with a capital M.
                data.WriteStatus(StatusType.Error, "failed");
            }

            Assert.Equal("failed", (string)JObject.Parse(Encoding.UTF8.GetString(status.ToArray()))["Message"]);
        }

        [Fact]
        public void WritersRefuseCallsOutOfOrder()
        {
            var writer = CodeWriter(new LocalDataWriter(new MemoryStream()));
            // Column names in a different order from the writer's columns are refused.
            Assert.Throws<ArgumentException>(() => writer.StartMessage(new[] { "REF_AREA", "FREQ" }, 0, 0));
            writer.StartMessage(new[] { "FREQ", "REF_AREA" }, 0, 0);
            // A second StartMessage on the same writer is refused.
            Assert.Throws<InvalidOperationException>(() => writer.StartMessage(new[] { "FREQ", "REF_AREA" }, 0, 0));

            writer = CodeWriter(new LocalDataWriter(new MemoryStream()));
            writer.StartMessage(new[] { "FREQ", "REF_AREA" }, 0, 0);
            // A row must hold one value per column, here two.
            Assert.Throws<ArgumentException>(() => writer.WriteRow("A"));
            writer.WriteRow("A", "IT");
            writer.WriteErrors(new[] { "error" });
            // Once errors are written the message is closed to further rows.
            Assert.Throws<InvalidOperationException>(() => writer.WriteRow("M", "FR"));
        }
    }
}
