// Stand-in for the OPC UA SDK: a user name and password identity.
namespace Opc.Ua
{
    /// <summary>Logs a session in with a user name and password.</summary>
    public class UserIdentity : IUserIdentity
    {
        public UserIdentity(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }

        public override string ToString() => UserName;
    }
}
