// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reader of SDMX-ML 2.1 structure messages.
namespace Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Manager.Parse;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Util;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.CategoryScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Util.Objects.Container;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

    public class StructureParsingManager : IStructureParsingManager
    {
        /// <summary>
        /// Reads only codelists, concept schemes, category schemes, data structures, dataflows and
        /// structure sets, in that order, and skips every other section of the message, while the
        /// library's parser also builds hierarchical codelists, metadata structures, organisation
        /// schemes, categorisations and constraints.
        /// </summary>
        public ISdmxObjects ParseStructures(IReadableDataLocation dataLocation)
        {
            if (dataLocation == null)
            {
                throw new ArgumentNullException(nameof(dataLocation));
            }

            XDocument document;
            using (var stream = dataLocation.InputStream)
            {
                document = XDocument.Load(stream);
            }

            var structures = Child(document.Root, "Structures");
            // Only an SDMX-ML 2.1 Structure message is accepted here; the library's parser also
            // reads SDMX-ML 2.0 and 1.0 structure messages.
            if (document.Root.Name.LocalName != "Structure" || structures == null)
            {
                throw new SdmxSemmanticException("Not an SDMX-ML 2.1 structure message: " + document.Root.Name);
            }

            var objects = new SdmxObjectsImpl();
            foreach (var element in Children(Child(structures, "Codelists"), "Codelist"))
            {
                var codelist = Maintainable(new CodelistMutableCore(), element);
                foreach (var codeElement in Children(element, "Code"))
                {
                    var code = Nameable(new CodeMutableCore(), codeElement);
                    codelist.Items.Add(code);
                }

                objects.AddIdentifiable(codelist.ImmutableInstance);
            }

            foreach (var element in Children(Child(structures, "Concepts"), "ConceptScheme"))
            {
                var conceptScheme = Maintainable(new ConceptSchemeMutableCore(), element);
                foreach (var conceptElement in Children(element, "Concept"))
                {
                    conceptScheme.Items.Add(Nameable(new ConceptMutableCore(), conceptElement));
                }

                objects.AddIdentifiable(conceptScheme.ImmutableInstance);
            }

            foreach (var element in Children(Child(structures, "CategorySchemes"), "CategoryScheme"))
            {
                var categoryScheme = Maintainable(new CategorySchemeMutableCore(), element);
                ReadCategories(element, categoryScheme.Items);
                objects.AddIdentifiable(categoryScheme.ImmutableInstance);
            }

            foreach (var element in Children(Child(structures, "DataStructures"), "DataStructure"))
            {
                objects.AddIdentifiable(ReadDataStructure(element).ImmutableInstance);
            }

            foreach (var element in Children(Child(structures, "Dataflows"), "Dataflow"))
            {
                var dataflow = Maintainable(new DataflowMutableCore(), element);
                dataflow.DataStructureRef = Reference(Child(element, "Structure"), SdmxStructureEnumType.Dsd);
                objects.AddIdentifiable(dataflow.ImmutableInstance);
            }

            foreach (var element in Children(Child(structures, "StructureSets"), "StructureSet"))
            {
                objects.AddIdentifiable(ReadStructureSet(element).ImmutableInstance);
            }

            return objects;
        }

        private static void ReadCategories(XElement parent, IList<CategoryMutableCore> categories)
        {
            foreach (var element in Children(parent, "Category"))
            {
                var category = Nameable(new CategoryMutableCore(), element);
                ReadCategories(element, category.Items);
                categories.Add(category);
            }
        }

        private static DataStructureMutableCore ReadDataStructure(XElement element)
        {
            var dataStructure = Maintainable(new DataStructureMutableCore(), element);
            var components = Child(element, "DataStructureComponents");
            var dimensionNames = new[] { "Dimension", "TimeDimension", "MeasureDimension" };
            foreach (var dimensionElement in Children(Child(components, "DimensionList"), null).Where(e => dimensionNames.Contains(e.Name.LocalName)))
            {
                var dimension = Component(new DimensionMutableCore(), dimensionElement);
                dimension.TimeDimension = dimensionElement.Name.LocalName == "TimeDimension";
                dimension.MeasureDimension = dimensionElement.Name.LocalName == "MeasureDimension";
                dataStructure.AddDimension(dimension);
            }

            foreach (var attributeElement in Children(Child(components, "AttributeList"), "Attribute"))
            {
                dataStructure.Attributes.Add(Component(new AttributeMutableCore(), attributeElement));
            }

            var measure = Child(Child(components, "MeasureList"), "PrimaryMeasure");
            if (measure != null)
            {
                dataStructure.PrimaryMeasure = Component(new PrimaryMeasureMutableCore(), measure);
            }

            return dataStructure;
        }

        private static StructureSetMutableCore ReadStructureSet(XElement element)
        {
            var structureSet = Maintainable(new StructureSetMutableCore(), element);
            foreach (var mapElement in Children(element, "CodelistMap"))
            {
                var codelistMap = Nameable(new CodelistMapMutableCore(), mapElement);
                codelistMap.SourceRef = Reference(Child(mapElement, "Source"), SdmxStructureEnumType.CodeList);
                codelistMap.TargetRef = Reference(Child(mapElement, "Target"), SdmxStructureEnumType.CodeList);
                foreach (var codeMap in Children(mapElement, "CodeMap"))
                {
                    codelistMap.Items.Add(new ItemMapCore(LocalId(codeMap, "Source"), LocalId(codeMap, "Target")));
                }

                structureSet.CodelistMapList.Add(codelistMap);
            }

            foreach (var mapElement in Children(element, "StructureMap"))
            {
                var structureMap = Nameable(new StructureMapMutableCore(), mapElement);
                structureMap.SourceRef = Reference(Child(mapElement, "Source"), SdmxStructureEnumType.Dsd);
                structureMap.TargetRef = Reference(Child(mapElement, "Target"), SdmxStructureEnumType.Dsd);
                foreach (var componentMapElement in Children(mapElement, "ComponentMap"))
                {
                    var componentMap = Annotable(new ComponentMapMutableCore(), componentMapElement);
                    componentMap.MapConceptRef = LocalId(componentMapElement, "Source");
                    componentMap.MapTargetConceptRef = LocalId(componentMapElement, "Target");
                    componentMap.RepMapRef = LocalId(Child(componentMapElement, "RepresentationMapping"), "CodelistMap");
                    structureMap.Components.Add(componentMap);
                }

                structureSet.StructureMapList.Add(structureMap);
            }

            return structureSet;
        }

        private static T Component<T>(T component, XElement element)
            where T : ComponentMutableCore
        {
            Annotable(component, element);
            component.Id = element.Attribute("id")?.Value;
            component.ConceptRef = Reference(Child(element, "ConceptIdentity"), SdmxStructureEnumType.Concept);
            var representation = Child(element, "LocalRepresentation");
            if (representation != null)
            {
                component.Representation = new RepresentationMutableCore
                {
                    Representation = Reference(Child(representation, "Enumeration"), SdmxStructureEnumType.CodeList)
                };
            }

            return component;
        }

        private static T Maintainable<T>(T maintainable, XElement element)
            where T : MaintainableMutableCore
        {
            Nameable(maintainable, element);
            // Of the maintainable attributes only agencyID, version, isFinal and
            // isExternalReference are read; validFrom and validTo stay unset, unlike the library's
            // parser, which reads them.
            maintainable.AgencyId = element.Attribute("agencyID")?.Value;
            maintainable.Version = element.Attribute("version")?.Value;
            var isFinal = element.Attribute("isFinal")?.Value;
            maintainable.FinalStructure = TertiaryBool.ParseBoolean(isFinal == null ? null : isFinal == "true");
            maintainable.Stub = element.Attribute("isExternalReference")?.Value == "true";
            return maintainable;
        }

        private static T Nameable<T>(T nameable, XElement element)
            where T : NameableMutableCore
        {
            Annotable(nameable, element);
            nameable.Id = element.Attribute("id")?.Value;
            // Only Name elements are read; Description elements are skipped, while the library's
            // parser keeps them as descriptions.
            foreach (var name in Children(element, "Name"))
            {
                nameable.AddName(Lang(name), name.Value);
            }

            return nameable;
        }

        private static T Annotable<T>(T annotable, XElement element)
            where T : AnnotableMutableCore
        {
            foreach (var annotationElement in Children(Child(element, "Annotations"), "Annotation"))
            {
                var url = Child(annotationElement, "AnnotationURL")?.Value;
                var annotation = new AnnotationMutableCore
                {
                    Id = annotationElement.Attribute("id")?.Value,
                    Title = Child(annotationElement, "AnnotationTitle")?.Value,
                    Type = Child(annotationElement, "AnnotationType")?.Value,
                    Uri = url != null ? new Uri(url, UriKind.RelativeOrAbsolute) : null
                };
                foreach (var text in Children(annotationElement, "AnnotationText").Where(t => !string.IsNullOrWhiteSpace(t.Value)))
                {
                    annotation.Text.Add(new TextTypeWrapperImpl(Lang(text), text.Value));
                }

                annotable.AddAnnotation(annotation);
            }

            return annotable;
        }

        private static IStructureReference Reference(XElement holder, SdmxStructureEnumType defaultType)
        {
            var urn = Child(holder, "URN");
            var reference = RefElement(holder);
            if (reference == null)
            {
                return urn != null ? new StructureReferenceImpl(urn.Value.Trim()) : null;
            }

            var package = reference.Attribute("package")?.Value;
            var className = reference.Attribute("class")?.Value;
            var structureType = package != null && className != null ? SdmxStructureType.ParseUrnClass(package + "." + className) : SdmxStructureType.GetFromEnum(defaultType);
            if (structureType == null)
            {
                throw new SdmxSemmanticException("Unsupported reference class " + package + "." + className);
            }

            var agencyId = reference.Attribute("agencyID")?.Value;
            var id = reference.Attribute("id")?.Value;
            if (structureType.IsMaintainable)
            {
                return new StructureReferenceImpl(agencyId, id, reference.Attribute("version")?.Value ?? "1.0", structureType.EnumType);
            }

            var parentId = reference.Attribute("maintainableParentID")?.Value;
            var parentVersion = reference.Attribute("maintainableParentVersion")?.Value ?? "1.0";
            return new StructureReferenceImpl(agencyId, parentId, parentVersion, structureType.EnumType, id);
        }

        private static string LocalId(XElement holder, string name)
        {
            return RefElement(Child(holder, name))?.Attribute("id")?.Value;
        }

        private static XElement RefElement(XElement holder)
        {
            return Child(holder, "Ref");
        }

        private static string Lang(XElement element)
        {
            return element.Attribute(XNamespace.Xml + "lang")?.Value;
        }

        private static XElement Child(XElement parent, string localName)
        {
            return Children(parent, localName).FirstOrDefault();
        }

        private static IEnumerable<XElement> Children(XElement parent, string localName)
        {
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => localName == null || e.Name.LocalName == localName);
        }
    }
}
