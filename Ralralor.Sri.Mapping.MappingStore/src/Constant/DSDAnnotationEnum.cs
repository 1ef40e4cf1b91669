namespace Ralralor.Sri.Mapping.MappingStore.Constant
{
    /// <summary>The annotation types of a data structure made on the fly</summary>
    public enum DSDAnnotationEnum
    {
        /// <summary>Its title names the dataset the data structure was made from</summary>
        Creator
    }
}
