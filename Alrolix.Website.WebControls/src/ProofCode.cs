namespace Alrolix.Website.WebControls
{
	#region class ProofCode
	/// <summary>
	/// ProofCode
	/// </summary>
	[System.Web.UI.ToolboxData("<{0}:ProofCode runat=server></{0}:ProofCode>")]
	public class ProofCode : global::Alrolix.WebControls.ProofCode.ProofCode
	{ 
	}//public class ProofCode : global::Alrolix.WebControls.ProofCode.ProofCode
	#endregion class ProofCode
}
