// Stand-in for the outside SDMX object model (Org.Sdmxsource): a reference held by a structure.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

    public class CrossReferenceImpl : StructureReferenceImpl, ICrossReference
    {
        /// <summary>
        /// Unlike the library, which also takes the referencing object, this stub takes only the
        /// reference.
        /// </summary>
        public CrossReferenceImpl(IStructureReference reference)
            : base(reference.AgencyId, reference.MaintainableId, reference.Version, reference.TargetReference.EnumType, Ids(reference))
        {
        }

        private static string[] Ids(IStructureReference reference)
        {
            var ids = new System.Collections.Generic.List<string>();
            for (var child = reference.ChildReference; child != null; child = child.ChildReference)
            {
                ids.Add(child.Id);
            }

            return ids.ToArray();
        }
    }
}
