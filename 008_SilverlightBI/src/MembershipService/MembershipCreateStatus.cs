using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace SilverlightBI.MembershipService
{
	[DataContract(Name="MembershipCreateStatus", Namespace="http://bisuite.example/")]
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	public enum MembershipCreateStatus
	{
		[EnumMember]
		Success,
		[EnumMember]
		InvalidUserName,
		[EnumMember]
		InvalidPassword,
		[EnumMember]
		InvalidQuestion,
		[EnumMember]
		InvalidAnswer,
		[EnumMember]
		InvalidEmail,
		[EnumMember]
		DuplicateUserName,
		[EnumMember]
		DuplicateEmail,
		[EnumMember]
		UserRejected,
		[EnumMember]
		InvalidProviderUserKey,
		[EnumMember]
		DuplicateProviderUserKey,
		[EnumMember]
		ProviderError
	}
}
