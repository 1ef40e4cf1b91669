using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Org.Sdmxsource.Sdmx.Api.Constants;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// This class is responsible for importing and exporting datasets.
    /// </summary>
    public class DataSetImportExportEntity : IImportExportEntity
    {
        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public EntityType EntityType
        {
            get
            {
                return EntityType.DatasetEntity;
            }
        }

        /// <summary>
        /// Gets the name of the root element.
        /// </summary>
        /// <value>
        /// The name of the root element.
        /// </value>
        public string RootName { get; set; } = "Dataset";

        /// <summary>
        /// Reads the specified <see cref="XmlReader"/>. Returns the <see cref="List{IEntity}"/> which represents the read entities
        /// </summary>
        /// <param name="xmlReader">The <see cref="XmlReader"/> to read from.</param>
        /// <param name="id">The id; not used by this reader</param>
        /// <returns>
        /// The read entities
        /// </returns>
        public List<IEntity> Read(XmlReader xmlReader, string id)
        {
            var rootElement = (XElement)XNode.ReadFrom(xmlReader);
            var resultList = new List<IEntity>();
                var datasetEntity = new DatasetEntity
                {
                    EntityId = rootElement.Attribute("id")?.Value,
                    EditorType = rootElement.Attribute("editor")?.Value,
                    Name = rootElement.Descendant("Name")?.Value,
                    Description = rootElement.Descendant("Description")?.Value,
                    ParentId = rootElement.Descendant("Connection")?.Descendant("Ref")?.Attribute("id")?.Value,
                    Query = rootElement.Descendant("SqlDataset")?.Value,
                    OrderByClause = rootElement.Descendant("OrderByClause")?.Value,
                    JSONQuery = rootElement.Descendant("XmlDataset")?.Value
                };
            resultList.Add(datasetEntity);
            return resultList;
        }

        /// <summary>
        /// Writes the specified <see cref="XmlWriter" />. The written entities are the specified by the <paramref name="entities" /> parameter
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter" /> to write to.</param>
        /// <param name="entities">The <see cref="EntitiesByType" /> dictionary.</param>
        public void Write(XmlWriter xmlWriter, EntitiesByType entities)
        {
            xmlWriter.WriteStartElement("Datasets");

            foreach (DatasetEntity datasetEntity in entities.GetEntities(EntityType.DatasetEntity).Cast<DatasetEntity>())
            {
                xmlWriter.WriteStartElement(this.RootName);
                xmlWriter.WriteAttributeString("id", datasetEntity.EntityId);
                xmlWriter.WriteAttributeString("editor", datasetEntity.EditorType);
                xmlWriter.WriteElementString("Name", datasetEntity.Name);
                xmlWriter.WriteElementString("Description", datasetEntity.Description);

                this.WriteConnectionReference(xmlWriter, datasetEntity.ParentId);
                xmlWriter.WriteElementString("SqlDataset", datasetEntity.Query);
                xmlWriter.WriteElementString("OrderByClause", datasetEntity.OrderByClause);
                xmlWriter.WriteElementString("XmlDataset", datasetEntity.JSONQuery);

                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        private void WriteConnectionReference(XmlWriter xmlWriter, string parentId)
        {
            xmlWriter.WriteStartElement("Connection");
            xmlWriter.WriteStartElement("Ref");
            xmlWriter.WriteAttributeString("id", parentId);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }
    }
}
