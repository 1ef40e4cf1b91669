// Stand-in for the outside SDMX object model (Org.Sdmxsource): the SDMX exceptions.
namespace Org.Sdmxsource.Sdmx.Api.Exception
{
    /// <summary>The base of the SDMX exceptions.</summary>
    public class SdmxException : System.Exception
    {
        /// <summary>Initializes a new instance of the <see cref="SdmxException"/> class.</summary>
        /// <param name="message">The message.</param>
        public SdmxException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Nothing was found for a query.</summary>
    public class SdmxNoResultsException : SdmxException
    {
        /// <summary>Initializes a new instance of the <see cref="SdmxNoResultsException"/> class.</summary>
        /// <param name="message">The message.</param>
        public SdmxNoResultsException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The caller may not do what it asked.</summary>
    public class SdmxUnauthorisedException : SdmxException
    {
        /// <summary>Initializes a new instance of the <see cref="SdmxUnauthorisedException"/> class.</summary>
        public SdmxUnauthorisedException()
            : base("Unauthorised")
        {
        }
    }

    /// <summary>The request conflicts with what is stored.</summary>
    public class SdmxConflictException : SdmxException
    {
        /// <summary>Initializes a new instance of the <see cref="SdmxConflictException"/> class.</summary>
        /// <param name="message">The message.</param>
        public SdmxConflictException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A structure or reference breaks the SDMX rules.</summary>
    public class SdmxSemmanticException : SdmxException
    {
        /// <summary>Initializes a new instance of the <see cref="SdmxSemmanticException"/> class.</summary>
        /// <param name="message">The message.</param>
        public SdmxSemmanticException(string message)
            : base(message)
        {
        }
    }
}
