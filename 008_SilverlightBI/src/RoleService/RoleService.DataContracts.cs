// The string list that Services/RoleService.asmx answers (namespace http://teltatia.com/).
namespace SilverlightBI.RoleService {
    using System.Runtime.Serialization;

    [CollectionDataContract(Name="ArrayOfString", Namespace="http://teltatia.com/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
}
