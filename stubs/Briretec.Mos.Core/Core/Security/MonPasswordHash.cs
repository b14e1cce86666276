// Stand-in for the maker's core library: password hashes of the users kept in the configuration.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// Salted PBKDF2 (SHA-256) password hashes in the text form "pbkdf2$iterations$salt$hash"
    /// (salt and hash in Base64). The server checks logins with <see cref="Verify"/>; user
    /// objects store <see cref="Create"/>'s result when a password is set.
    /// </summary>
    public static class MonPasswordHash
    {
        private const int ITERATIONS = 100_000;
        private const int SALT_SIZE = 16;
        private const int HASH_SIZE = 32;

        /// <summary>
        /// Hashes a password with a new random salt.
        /// </summary>
        public static string Create(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SALT_SIZE);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? String.Empty), salt, ITERATIONS, HashAlgorithmName.SHA256, HASH_SIZE);
            return $"pbkdf2${ITERATIONS}${Convert.ToBase64String(salt)}${Convert.ToBase64String(hash)}";
        }

        /// <summary>
        /// True when the password matches the stored hash; a malformed or empty hash never matches.
        /// </summary>
        public static bool Verify(string password, string storedHash)
        {
            string[] parts = storedHash?.Split('$');
            if (parts == null || parts.Length != 4 || parts[0] != "pbkdf2" || !int.TryParse(parts[1], out int iterations) || iterations <= 0)
            {
                return false;
            }

            try
            {
                byte[] salt = Convert.FromBase64String(parts[2]);
                byte[] expected = Convert.FromBase64String(parts[3]);
                byte[] actual = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? String.Empty), salt, iterations, HashAlgorithmName.SHA256, expected.Length);
                return CryptographicOperations.FixedTimeEquals(actual, expected);
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
