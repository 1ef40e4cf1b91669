// Stand-in for the outside SDMX object model (Org.Sdmxsource): the SDMX exceptions.
namespace Org.Sdmxsource.Sdmx.Api.Exception
{
    /// <summary>
    /// Only a message is kept in this stub; the library's SDMX exceptions also carry an SDMX error
    /// code.
    /// </summary>
    public class SdmxException : System.Exception
    {
        public SdmxException(string message)
            : base(message)
        {
        }
    }

    public class SdmxNoResultsException : SdmxException
    {
        public SdmxNoResultsException(string message)
            : base(message)
        {
        }
    }

    public class SdmxUnauthorisedException : SdmxException
    {
        public SdmxUnauthorisedException()
            : base("Unauthorised")
        {
        }
    }

    public class SdmxConflictException : SdmxException
    {
        public SdmxConflictException(string message)
            : base(message)
        {
        }
    }

    public class SdmxSemmanticException : SdmxException
    {
        public SdmxSemmanticException(string message)
            : base(message)
        {
        }
    }
}
