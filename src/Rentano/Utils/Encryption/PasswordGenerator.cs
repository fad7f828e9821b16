/*
 * Produces a random password of the requested length by drawing candidates from ASP.NET
 * Membership, replacing any '<' with '#', and retrying until PasswordChecker accepts the
 * candidate.
 */
using System;
using System.Web.Security;

namespace Rentano.Utils.Encryption
{
    public static class PasswordGenerator
    {
        public static string Generate(int passwordLength)
        {
            // a shorter password can't hold all four classes of characters that are required
            if (passwordLength < 4)
                throw new ArgumentOutOfRangeException("passwordLength");
            var pwdChecker = new PasswordChecker();

            string password;
            do
            {
                // The second argument asks Membership for at least one non-alphanumeric character
                // in each candidate.
                password = Membership.GeneratePassword(passwordLength, 1);
                password = password.Replace('<', '#');
            } while(!pwdChecker.IsAcceptable(password, 1, 1, 1, 1, passwordLength));
            return password;
        }
    }
}
