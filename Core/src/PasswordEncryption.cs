/*
 * Wraps BCrypt.Net: one overload hashes a password with a generated salt, and the other checks
 * plain text against a stored hash.
 */
namespace Core
{
    class PasswordEncryption
    {
        public static bool encryptPassword(string passwordText, string hashedPassword)
        {
            return BCrypt.Net.BCrypt.Verify(passwordText, hashedPassword);
        }

        public static string encryptPassword(string passwordText)
        {
            return BCrypt.Net.BCrypt.HashPassword(passwordText);
        }
    }
}
