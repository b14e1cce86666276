// Stand-in for the OPC UA SDK: the user a session logs in as.
namespace Opc.Ua
{
    /// <summary>The user a session logs in as (a null identity means anonymous).</summary>
    public interface IUserIdentity
    {
        string UserName { get; }

        string Password { get; }
    }
}
